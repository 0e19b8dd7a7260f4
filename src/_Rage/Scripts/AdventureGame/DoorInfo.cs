/*
 * Serializable door data holding the renderer, door type, visited flag and sprite pair. UpdateDoor
 * picks the visited or unvisited sprite from the flag, so callers change the flag or the sprites
 * first and then call it.
 */
using UnityEngine;
using System;

[Serializable]
public class DoorInfo
{
    #region Privates
    public SpriteRenderer myRenderer;
    public enum DoorType
    {
        FRONT,
        LEFT,
        RIGHT,
        CORRIDOR
    }
    public DoorType myType;
    public bool wasVisited;
    public AdventureManager.DoorSprites doorSprites;
    #endregion

    public void UpdateDoor()
    {
        if (wasVisited)
            myRenderer.sprite = doorSprites.visitedDoor;
        else
            myRenderer.sprite = doorSprites.unvisitedDoor;
    }
}
