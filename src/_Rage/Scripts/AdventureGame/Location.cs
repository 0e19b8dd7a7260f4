/*
 * A location owning a base sublocation and a door. It forwards sprite, visit and visibility
 * changes to DoorInfo and refreshes the sprite after each change. Unlike SublocationManager.Visit,
 * a visit here grants no XP and may repeat.
 */
using UnityEngine;

public class Location : MonoBehaviour
{
    public Sublocation mySublocationBase;

    public DoorInfo myDoor;

    public void SetDoorSprite(AdventureManager.DoorSprites doorSprites)
    {
        myDoor.doorSprites = doorSprites;
        myDoor.UpdateDoor();
    }

    public void Visit()
    {
        myDoor.wasVisited = true;
        myDoor.UpdateDoor();
    }

    public void EnableRenderer(bool enable)
    {
        myDoor.myRenderer.enabled = enable;
    }
}
