/*
 * Gives a coin pickup that removes itself after 8 s if not collected. When the player touches it,
 * it adds a coin, plays a sound and shows a short particle burst in front of the play area.
 */
using UnityEngine;

public class CoinBehaviour : MonoBehaviour
{
    public GameObject coinParticle;

	void Awake ()
	{
		Destroy (gameObject, 8);
	}
	
	void Start ()
	{
	
	}

	void Update ()
	{
	
	}

	void OnTriggerEnter2D(Collider2D other)
	{
        if (other.gameObject.CompareTag (BroomController.playerTag))
		{
			other.gameObject.GetComponent<BroomController> ().AddCoin ();
			// Destroy takes effect at the end of the frame, so the lines below can still read this
			// transform.
			Destroy (gameObject);
            SoundController.Static_PlaySound (ClipID.SFX_BROOMGAME_COIN);
            GameObject particle = Instantiate(coinParticle) as GameObject;
            particle.transform.position = transform.position;
            // The -3 z offset and the Foreground sorting layer place the particle in front of the
            // game's sprites.
            particle.transform.Translate(0, 0, -3);
            particle.GetComponent<Renderer> ().sortingLayerName = "Foreground";
            particle.GetComponent<Renderer> ().sortingOrder = 2;
            Destroy(particle, 1);
        }
	}
}
