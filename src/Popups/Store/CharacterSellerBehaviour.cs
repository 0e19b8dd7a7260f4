using UnityEngine;

// The store's seller: pleased when the store closes after a purchase, disappointed when nothing was bought.
public class CharacterSellerBehaviour : MonoBehaviour
{
	public Animator anim;

	public void BuyAny()
	{
		anim.SetTrigger("BuyAny");
	}

	public void BuyNothing()
	{
		anim.SetTrigger("BuyNothing");
		SoundController.Static_PlaySound(ClipID.SFX_UNAVAILABLE);
	}
}
