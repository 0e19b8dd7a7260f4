/*
 * Shows the outcome popup image chosen by index; the manager passes the player's attack ordinal.
 */
using System.Collections.Generic;
using UnityEngine;

public class JoKenPoOutcomePopup : MonoBehaviour
{
    public List<Sprite> options;
    public SpriteRenderer myRenderer;

    public void SetSprite(int i)
    {
        myRenderer.sprite = options[i];
    }
}
