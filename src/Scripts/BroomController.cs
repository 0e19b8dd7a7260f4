/*
 * Drives the player's broom in the tilt-controlled minigame and tracks its coins and life. Each
 * physics step turns the device's tilt into a velocity while the game controller reports RUNNING,
 * and holds the broom still otherwise. Obstacles call Damage and PlayHitAnimation, and coins call
 * AddCoin. When life reaches zero, the broom stops, the death animation state is set each step,
 * and the controller's GameOver runs after timeToGameOver seconds.
 */
using UnityEngine;
using System.Collections;

public class BroomController : MonoBehaviour
{
    public const string playerTag = "Player";
    public static BroomController instance;
    public int coins;
    public Animator myAnimator;

    [SerializeField] private float timeToGameOver = .5f;
    public float speed = 10f;
    public float maxLife = 100f;
    public float life = 100;

    /// <summary>
    /// Comparing exactly with zero is enough, because Damage clamps life to the range 0 to maxLife,
    /// so it can land on 0 but never below.
    /// </summary>
    bool IsDead
    {
        get {
            return life == 0;
        }
    }

    void Start()
    {
        // Keeps the screen from dimming, since play uses only tilt and no touches.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        SoundController.Static_PlayBGMusic (ClipID.BROOMGAMETHEME);
    }

    void Awake()
    {
        life = maxLife;
        instance = this;
    }

    void FixedUpdate()
    {
        if (IsDead)
        {
            myAnimator.SetInteger("AnimState", 2);
            return;
        }

        if (BroomGameController.instance.state == BroomGameController.GameState.RUNNING)
        {
            Vector3 dir = Vector3.zero;
            // Tilt becomes the direction, with sideways tilt boosted by 1.5. If its 2D length goes
            // past 1, it is scaled down to length 1. Example: acceleration (0.8, 0.6) gives (1.2,
            // 0.6), with squared length 1.8. That normalizes to about (0.89, 0.45), and at speed
            // 10 the velocity is about (8.9, 4.5). The z part is lost when the result is assigned
            // as a 2D velocity.
            dir.x = Input.acceleration.x * 1.5f;
            dir.y = Input.acceleration.y;
            dir.z = Input.acceleration.z;
            if (((Vector2)dir).sqrMagnitude > 1) dir = ((Vector2)dir).normalized;
            GetComponent<Rigidbody2D>().velocity = dir * speed;
        }
        else
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        myAnimator.SetFloat("TurnState", GetComponent<Rigidbody2D>().velocity.x);
    }

    internal void AddCoin()
    {
        coins++;
    }

    /// <summary>
    /// A negative p hurts and a positive p heals. The result is clamped to the range 0 to maxLife.
    /// Once dead, later calls are ignored, so GameOver is started only once.
    /// </summary>
    internal void Damage(float p)
    {
        if (life == 0) return;
        life += p;
        life = Mathf.Clamp(life, 0, maxLife);
        if (IsDead)
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            StartCoroutine("GameOver");
        }
    }

    IEnumerator GameOver()
    {
        yield return new WaitForSeconds(timeToGameOver);
        BroomGameController.instance.GameOver();
    }


    internal void PlayHitAnimation()
    {
        myAnimator.SetInteger("AnimState", 1);
        // Any pending reset is stopped first, so repeated hits restart the one-frame hit pose. A
        // killing hit leaves no reset, and FixedUpdate then switches to the death state.
        StopCoroutine("SetFlying");

        if (!IsDead)
        {
            StartCoroutine("SetFlying");
        }
    }

    IEnumerator SetFlying()
    {
        yield return null;
        myAnimator.SetInteger("AnimState", 0);

    }
}
