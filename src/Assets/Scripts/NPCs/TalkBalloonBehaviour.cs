/*
 * Component with empty Start and Update, so it adds no behaviour.
 */
using UnityEngine;

public class TalkBalloonBehaviour : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
