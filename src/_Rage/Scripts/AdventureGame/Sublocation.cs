/*
 * Holds the sublocation doors of an area. On Start it snaps to spawningPosition, and it forwards
 * the return-finished callback to AdventureManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sublocation : MonoBehaviour {

    public Transform spawningPosition;
    public List<SublocationManager> mySublocations;

    void Start()
    {
        transform.position = spawningPosition.position;
    }

    public void OnSublocationReturnFinish()
    {
        AdventureManager.instance.OnSublocationReturnFinish();
    }
}
