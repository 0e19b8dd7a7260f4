/*
 * One combatant in the duel. It holds its mana and reports the end of its attack animation to the
 * battle manager after a fixed 0.6 s delay. Each new press on its collider adds one mana to the
 * player. Awake stores the PLAYER-typed instance in the static field.
 */
using UnityEngine;

public class BattlePlayer : MonoBehaviour
{

    public float mana;
    public enum BattlePlayerType
    {
        PLAYER,
        ENEMY
    }
    public BattlePlayerType myType;
    public AdventureBattleManager myBattle;

    #region Pivots
    public Transform malePivot;
    public Transform femalePivot;
    #endregion

    #region SameClick
    /// <summary>
    /// Set on press and cleared on release, so one press gives at most one mana.
    /// </summary>
    private bool sameClick;
    #endregion

    public static BattlePlayer player;

    #region MonoStuff
    public void Awake()
    {
        if(myType == BattlePlayerType.PLAYER)
        {
            player = this;
        }
    }
    #endregion

    public void DoAnything()
    {
        Invoke("OnAnimationComplete", 0.6f);
    }

    public void OnAnimationComplete()
    {
        // Routes to the callback that spawns the spell from this side's spawn point.
        if(myType == BattlePlayerType.PLAYER)
        {
            myBattle.OnAnimationCompletePlayer();
        } else
        {
            myBattle.OnAnimationCompleteEnemy();
        }
    }

    #region Mana Per Clicks
    public void OnMouseDown()
    {
        if (sameClick)
            return;

        sameClick = true;
        // No type check here: a click on either combatant adds mana to the player.
        myBattle.ManaForPlayer(1);
    }

    public void OnMouseUp()
    {
        sameClick = false;
    }
    #endregion
}
