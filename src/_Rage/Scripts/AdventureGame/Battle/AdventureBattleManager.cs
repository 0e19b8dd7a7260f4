/*
 * Runs a turn-based spell duel in which each cast costs the caster mana, and the first side to
 * reach zero loses. Begin grants XP, and after 2 s BattleStart picks a random first turn. Each
 * turn method first checks the caster's mana for game over. Otherwise it rolls a spell, subtracts
 * its cost, rescales that side's HUD bar and asks the caster to animate. The caster calls back
 * OnAnimationComplete…, which spawns the spell prefab. The spell calls OnSpellComplete on arrival,
 * which spawns the explosion, flips turn and schedules the other turn method after 1 s. The shared
 * randomSpell field carries the roll through this chain, so only one spell may be in flight at a
 * time.
 */
using UnityEngine;
using System.Collections.Generic;
using States;

public class AdventureBattleManager : MonoBehaviour
{
    #region Privates
    [SerializeField]
    public BattlePlayer player;
    [SerializeField]
    private BattlePlayer enemy;
    [SerializeField]
    private GameObject fireSpell;
    [SerializeField]
    private GameObject iceSpell;
    [SerializeField]
    private GameObject sparkSpell;
    public enum SpellType
    {
        FIRE,
        ICE,
        SPARK
        }
    /// <summary>
    /// Rolled by the turn methods and read later by the spawn and explosion callbacks.
    /// </summary>
    SpellType randomSpell;

    public enum Turn
    {
        PLAYER,
        ENEMY
    }
    /// <summary>
    /// Side that is casting now; OnSpellComplete uses it to choose the explosion point and the next
    /// turn.
    /// </summary>
    private Turn turn;
    private Turn winner;

    #region GameOver
    [SerializeField]
    private AdventureGameOver gameOver;
    #endregion

    [SerializeField]
    private List<ExplosionInfo> spellExplosions;
    [System.Serializable]
    public struct ExplosionInfo
    {
        public SpellType myType;
        public GameObject explosion;
    }

    [SerializeField]
    private Transform explosionPlayer;
    [SerializeField]
    private Transform explosionEnemy;
    [SerializeField]
    private Transform p_spawningPosition;
    [SerializeField]
    private Transform e_spawningPosition;

    #region HUD
    [Header("HUD")]
    [SerializeField]
    private Transform enemyHUD;
    [SerializeField]
    private Transform playerHUD;
    #endregion
    #endregion

    #region Definitions
    [SerializeField]
    private int xpPerBattle = 10;
    #endregion

    #region Mana Per Point
    [SerializeField]
    private GameObject manaPopup;
    /// <summary>
    /// Scales mana into bar width. Example: 100 mana gives 100 * 0.985 / 100 = 0.985.
    /// </summary>
    float magicMultiplicator = 0.985f;
    #endregion

    /// <summary>
    /// Set by GameOver; after that, clicks no longer add mana.
    /// </summary>
    private bool isOver;

    [SerializeField]
    private Animation playerAnimation;
    [SerializeField]
    private Animation enemyAnimation;

    private int spells;

    public void PopulateApprentice()
    {
        Transform parent;

       // The pivot matches the apprentice's gender, so the model sits at the right spot on the
       // player combatant.
       if(Apprentice.GetGender() == Apprentice.Gender.MALE)
        {
            parent = player.malePivot;
        } else {
            parent = player.femalePivot;
        }


        Apprentice.PutInScene(parent, Apprentice.Facing.BEHIND);

        // The apprentice object is parented under this manager.
        Apprentice.Load().transform.SetParent(this.transform);
    }

    public void Begin()
    {
        // Stores 1 under the tutorial key before the battle runs.
        PlayerPrefs.SetInt(AdventureManager.tutorial_playerprefs, 1);

        AdventureManager.instance.AddXP(xpPerBattle);
        Invoke("BattleStart", 2f);
    }

    void BattleStart()
    {
        // Either side can open. Naming is crossed: a PLAYER first turn calls ToEnemy, which makes
        // the player cast.
        Turn firstTurn = ListPlus.PickRandomOne( (Turn[])System.Enum.GetValues(typeof( Turn ) ) );
        turn = firstTurn;

        // Combatants need this link before their animation callbacks can reach the manager.
        player.myBattle = this;
        enemy.myBattle = this;

        if (firstTurn == Turn.PLAYER)
            ToEnemy();
        else
            ToPlayer();
    }

    /// <summary>
    /// Enemy's cast. The enemy reaching zero mana here, at the start of its own turn, ends the
    /// battle with the player as winner.
    /// </summary>
    void ToPlayer()
    {
        if (enemy.mana <= 0)
        {
            winner = Turn.PLAYER;
            GameOver();
        } else
        {
            randomSpell = ListPlus.PickRandomOne( (SpellType[])System.Enum.GetValues( typeof( SpellType ) ) );

            var damagePoint = CalculateDamage(randomSpell);

            // Mana can go below zero here; the check at the start of the next enemy turn catches
            // it.
            enemy.mana -= damagePoint;

            // DAMAGE UPDATE
            iTween.ScaleTo(enemyHUD.gameObject, new Vector3(Mathf.Min(0, enemy.mana * magicMultiplicator / 100 * -1), enemyHUD.localScale.y, enemyHUD.localScale.z), 0.5f);
            // The x scale is clamped to zero or less, so the enemy bar is drawn mirrored. Example:
            // 80 mana gives -0.788.
            enemy.gameObject.GetComponent<Animator>().SetTrigger("attack");
            enemy.DoAnything();
        }
    }

    /// <summary>
    /// Player's cast. It mirrors ToPlayer, but the apprentice animates and the positive-width
    /// player bar shrinks.
    /// </summary>
    void ToEnemy()
    {
        if (player.mana <= 0)
        {
            winner = Turn.ENEMY;
            GameOver();
        } else
        {
            spells++;

            randomSpell = ListPlus.PickRandomOne((SpellType[])System.Enum.GetValues(typeof(SpellType)));

            var damagePoint = this.CalculateDamage(randomSpell);

            player.mana -= damagePoint;

            // Stops any running tween on the bar, such as one started by a mana click, before
            // scaling again.
            iTween.Stop(playerHUD.gameObject);
            iTween.ScaleTo(playerHUD.gameObject, new Vector3(Mathf.Max(0, player.mana * magicMultiplicator / 100), playerHUD.localScale.y, playerHUD.localScale.z), 0.5f);

            Apprentice.SetAnimationTrigger("attack");
            player.DoAnything();
        }
    }

    /// <summary>
    /// Called through BattlePlayer after its delay. The spell flies from the player spawn point
    /// toward the enemy explosion point.
    /// </summary>
    public void OnAnimationCompletePlayer()
    {
        GameObject instantiatedSpell;
        switch (randomSpell)
        {
            case SpellType.FIRE:
                instantiatedSpell = Instantiate(fireSpell, p_spawningPosition.position, Quaternion.identity) as GameObject;
                break;
            case SpellType.ICE:
                instantiatedSpell = Instantiate(iceSpell, p_spawningPosition.position, Quaternion.identity) as GameObject;
                break;
            case SpellType.SPARK:
                instantiatedSpell = Instantiate(sparkSpell, p_spawningPosition.position, Quaternion.identity) as GameObject;
                break;
            // Not reachable with three enum values; it falls back to fire.
            default:
                instantiatedSpell = Instantiate(fireSpell, p_spawningPosition.position, Quaternion.identity) as GameObject;
                break;
        }
        BattleSpell battleSpell = instantiatedSpell.GetComponent<BattleSpell>();
        battleSpell.myManager = this;
        battleSpell.ShootSpell(explosionEnemy);
        SoundController.Static_PlaySound(ClipID.SFX_SPELLREFLECTION_LAUNCH, false);

    }
    public void OnAnimationCompleteEnemy()
    {
        GameObject instantiatedSpell;
        switch (randomSpell)
        {
            case SpellType.FIRE:
                instantiatedSpell = Instantiate(fireSpell, e_spawningPosition.position, Quaternion.identity) as GameObject;
                break;

            case SpellType.ICE:
                instantiatedSpell = Instantiate(iceSpell, e_spawningPosition.position, Quaternion.identity) as GameObject;
                break;

            case SpellType.SPARK:
                instantiatedSpell = Instantiate(sparkSpell, e_spawningPosition.position, Quaternion.identity) as GameObject;
                break;
            default:
                instantiatedSpell = Instantiate(fireSpell, e_spawningPosition.position, Quaternion.identity) as GameObject;
                break;
        }
        BattleSpell battleSpell = instantiatedSpell.GetComponent<BattleSpell>();
        battleSpell.myManager = this;
        battleSpell.ShootSpell(explosionPlayer);
        SoundController.Static_PlaySound(ClipID.SFX_SPELLREFLECTION_LAUNCH, false);
    }

    public void OnSpellComplete()
    {
        // List.Find returns a default struct with a null explosion when no entry matches, so every
        // SpellType needs an entry.
        GameObject explosion = spellExplosions.Find(x => x.myType == randomSpell).explosion;
        if (turn == Turn.PLAYER)
        {
            turn = Turn.ENEMY;
            Instantiate(explosion, explosionEnemy.position, Quaternion.identity);
            SoundController.Static_PlaySound(ClipID.SFX_SPELLREFLECTION_BLOCK, false);
            
            // The 1 s pause lets the explosion play before the enemy casts; no new turn is
            // scheduled once a turn method hits GameOver.
            Invoke("ToPlayer", 1f);
        } else
        {
            turn = Turn.PLAYER;
            Instantiate(explosion, explosionPlayer.position, Quaternion.identity);
            SoundController.Static_PlaySound(ClipID.SFX_SPELLREFLECTION_BLOCK, false);

            Invoke("ToEnemy", 1f);
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the maximum: fire costs 14–25, ice 15–24 and spark 14–23.
    /// </summary>
    float CalculateDamage(SpellType usedSpell)
    {
        switch (usedSpell)
        {
            case SpellType.FIRE:
                return Random.Range(14, 26);

            case SpellType.ICE:
                return Random.Range(15, 25);

            case SpellType.SPARK:
                return Random.Range(14, 24);
        }

        return 0;
    }

    void GameOver()
    {
        isOver = true;
        // The event path depends on whether the adventure began as the tutorial, plus the result
        // of this battle.
        if (AdventureManager.instance.startedAsTutorial)
            AnalyticsController.static_LogEvent("/tutorial/aventura/batalha/" + (winner == Turn.PLAYER ? "vitoria" : "derrota"), "aventura");
        else 
            AnalyticsController.static_LogEvent("/aventura/batalha/" + (winner == Turn.PLAYER ? "vitoria" : "derrota"), "aventura");

        gameOver.Activate(winner);
    }

    public void Quit()
    {
        AdventureManager.instance.Quit();
    }

    #region Mana Per Point
    /// <summary>
    /// Clamped to 0–100, so clicks cannot raise mana above 100.
    /// </summary>
    public void ManaForPlayer( int quantity)
    {
        if (isOver)
            return;

        player.mana += quantity;
        player.mana = Mathf.Clamp(player.mana, 0, 100);


        // The popup's x offset follows the bar's end. Example: 50 mana puts it 2.3 * 0.5 = 1.15 to
        // the right.
        Instantiate(manaPopup, new Vector3(playerHUD.transform.position.x +2.3f * (player.mana / 100), playerHUD.transform.position.y, playerHUD.transform.position.z -3f), manaPopup.transform.rotation);
        iTween.Stop(playerHUD.gameObject);
        iTween.ScaleTo(playerHUD.gameObject, new Vector3(Mathf.Max(0, player.mana * magicMultiplicator/100), playerHUD.localScale.y, playerHUD.localScale.z), 0.5f);
    }
    #endregion
}
