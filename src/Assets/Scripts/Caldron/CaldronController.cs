/*
 * Forwards to the SpellMovement reference's toWall call, made by either public method.
 */
using UnityEngine;

public class CaldronController : MonoBehaviour
{
    public SpellMovement gameManager;
    public Animator myAnimator;

    public void SpawnSpell()
    {
        gameManager.toWall();
    }

    public void SpawnAnimation()
    {
        SpawnSpell();
    }
}
