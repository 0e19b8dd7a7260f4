/*
 * One door inside a sublocation, with an optional prize and an objective flag that EventManager
 * reads. The first Visit grants 10 XP, marks the door visited and swaps its sprite.
 */
using UnityEngine;

public class SublocationManager : MonoBehaviour {

    #region Privates
    [SerializeField]
    private DoorInfo myDoor;

    public PrizeItem prize;

    #endregion

    #region Definitions

    public bool isObjective;
    private int xpPerDoor = 10;

    public EventManager myEvent;

    #endregion

    public void SetDoorSprite(AdventureManager.DoorSprites doorSprites)
    {
        myDoor.doorSprites = doorSprites;
        myDoor.UpdateDoor();
    }

    public void Visit()
    {
        // While wasVisited stays true, repeat visits give no XP and change nothing.
        if (myDoor.wasVisited)
            return;

        AdventureManager.instance.AddXP(xpPerDoor);
        myDoor.wasVisited = true;
        myDoor.UpdateDoor();
    }

    public void EnableRenderer(bool enable)
    {
        myDoor.myRenderer.enabled = enable;
    }

    public DoorInfo.DoorType GetDoorType()
    {
        return myDoor.myType;
    }
}
