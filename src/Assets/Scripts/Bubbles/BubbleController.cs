/*
 * Runs one bubble's pop: Plop tints the sprite and fires the animator's Plop trigger, and
 * OnPlopFinish clears the busy flag and hands control back to BubblesController so it can schedule
 * the next pop.
 */
using UnityEngine;

public class BubbleController : MonoBehaviour {

    private bool isPloping;

    [SerializeField]
    private Animator myAnimator;

    [SerializeField]
    private SpriteRenderer myRenderer;

    [SerializeField]
    private BubblesController myController;

    public bool IsPloping()
    {
        return isPloping;
    }
    
    public void Plop(Color colorToSet)
    {
        // Calls made while a pop is running, or while either component is unassigned, are ignored.
        if (isPloping || myAnimator == null || myRenderer == null)
        {
            return;
        }
        
        isPloping = true;

        myRenderer.color = colorToSet;
            
        myAnimator.SetTrigger("Plop");
    }

    public void OnPlopFinish()
    {
        isPloping = false;
        if (myController != null)
        {
            myController.PlopFinish();
        }
    }
}
