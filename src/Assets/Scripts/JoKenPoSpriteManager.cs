/*
 * Swaps a fighter's sprite by index into options; RequireComponent ensures the SpriteRenderer read
 * on every call exists, and SetSpriteNull clears it.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class JoKenPoSpriteManager : MonoBehaviour
{
    public List<Sprite> options;

    public void SetSprite( int option )
    {
        GetComponent<SpriteRenderer>().sprite = options[option];
    }

    public void SetSpriteNull()
    {
        GetComponent<SpriteRenderer>().sprite = null;
    }
}
