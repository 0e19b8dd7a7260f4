/*
 * Keeps random bubbles popping in random colors: Start opens three staggered chains, and each
 * finished or blocked pop schedules another PlopABubble call by name through Invoke.
 */
using UnityEngine;
using System.Collections.Generic;

public class BubblesController : MonoBehaviour 
{
    [SerializeField]
    private List<BubbleController> allBubbles;

    [SerializeField]
    private List<Color> allPossibleColors;
    

    public void Start()
    {
        PlopABubble();
        Invoke("PlopABubble", 0.4f);
        Invoke("PlopABubble", 0.7f);
    }

    public void PlopABubble()
    {
        BubbleController randomBubble = allBubbles.PickRandomOne();
        // A busy bubble isn't interrupted; the chain retries in 1 s instead of ending.
        if (randomBubble.IsPloping())
        {
            Invoke("PlopABubble", 1f);
        }
        else
        {
            randomBubble.Plop(allPossibleColors.PickRandomOne());
        }      
    }

    public void PlopFinish()
    {
        Invoke("PlopABubble", 0.5f);
    }
}
