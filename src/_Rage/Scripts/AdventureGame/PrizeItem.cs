/*
 * Serializable prize record: the granted item, its popup sprite, animation and description, and
 * chance, which shown code only checks for zero.
 */
using UnityEngine;
using System;

[Serializable]
public class PrizeItem
{
    public TamagotchiItem item;
    public Sprite sprite;
    public int chance;
    public AnimationClip animation;
    [Multiline]
    public string description;
}
