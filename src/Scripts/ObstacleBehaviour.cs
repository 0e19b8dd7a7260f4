/*
 * Gives a falling hazard for the broom game. It removes itself after 8 s, gets a push along
 * Vector2.down scaled by gameSpeed, and on touching the player spawns an effect, plays a sound,
 * hurts the player and disappears.
 */
using UnityEngine;

public class ObstacleBehaviour : MonoBehaviour
{
    public GameObject hitEffect;

    void Awake()
    {
        Destroy(gameObject, 8);
    }

    void Start()
    {
        GetComponent<Rigidbody2D>().AddForce(Vector2.down * BroomGameController.instance.gameSpeed);
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag(BroomController.playerTag))
        {
            if (hitEffect)
            {
                Instantiate(hitEffect, transform.position, Quaternion.identity);
            }
            SoundController.Static_PlaySound(ClipID.SFX_BROOMGAME_SPELL);
            // Takes 20 life, so a full 100 is gone after five hits. Damage runs first so
            // PlayHitAnimation sees whether this hit killed.
            other.gameObject.GetComponent<BroomController>().Damage(-20);
            BroomController.instance.PlayHitAnimation();
            Destroy(gameObject);
        }
    }
}
