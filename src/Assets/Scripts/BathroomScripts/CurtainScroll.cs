using UnityEngine;

// The shower curtain: after a shower it closes and the bathroom scrolls back to the sink.
public class CurtainScroll : MonoBehaviour
{
	public static CurtainScroll instance;

	public bool Moving;
	public Animator curtainAnimator;

	void Awake()
	{
		instance = this;
	}

	public void AnimateToSink()
	{
		StartCoroutine(ToSink());
	}

	private System.Collections.IEnumerator ToSink()
	{
		Moving = true;
		if (curtainAnimator != null)
			curtainAnimator.SetTrigger("Close");
		while (BathroomScroll.instance.currentBathroomPlace != BathroomScroll.CurrentBathroomPlace.SINK)
		{
			BathroomScroll.instance.Previous();
			while (BathroomScroll.instance.moving)
				yield return null;
		}
		Moving = false;
	}
}
