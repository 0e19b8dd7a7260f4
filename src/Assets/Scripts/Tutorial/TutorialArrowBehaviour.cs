/*
 * Shuttles the object back and forth along its local left axis while enabled, then returns it to
 * its starting spot when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialArrowBehaviour : MonoBehaviour {
	public TutorialArrowBehaviour() {
	}

	private Vector3 origin;

	private void OnEnable() {
		origin = transform.position;
		iTween.MoveTo(gameObject, iTween.Hash(
			"position", transform.TransformPoint(Vector3.left * 0.3f), 
			"easetype", iTween.EaseType.linear,
			"looptype", iTween.LoopType.pingPong,
			"time", 0.25f
		));
	}

	private void OnDisable() {
		// The tween is stopped first so it cannot move the object again after the reset to origin.
		iTween.Stop(gameObject);
		transform.position = origin;
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
}
