/*
 * When fillByOrderInHierarchy is set, Awake and Refresh rebuild refPositions from this object's
 * direct children in sibling order. Otherwise, the array assigned in the inspector is kept as it
 * is.
 */
using UnityEngine;

public class StorePageViewBehaviour : MonoBehaviour
{
    public bool fillByOrderInHierarchy;
    public Transform[] refPositions;


    void Awake()
    {
        Refresh();
    }

    public void Refresh()
    {
        if (!fillByOrderInHierarchy)
        {
            return;
        }
        refPositions = new Transform[transform.childCount];

        int index = 0;
        foreach (Transform item in transform)
        {
            refPositions[index] = item;
            index++;
        }
    }
}
