/*
 * Bobs a spider object below its starting position for actionTime seconds after MoveSpider. A
 * sound plays and an analytics event is logged once per movement, and calls made while it is
 * moving are ignored.
 */
using UnityEngine;

public class SpiderBehaviour : MonoBehaviour {
	public bool isMoving;
	public GameObject spider;
	public float currentTime;
	public float actionTime = 1.4f;
	public float movementAmplitude = 0.3f;
	private Vector3 initialPosition;
	// Use this for initialization
	void Start () {
		initialPosition = this.spider.transform.position;
	}
	
	public void MoveSpider()
	{
		if (!isMoving) {
			isMoving = true;
			currentTime = 0;
			SoundController.Static_PlaySound (ClipID.SFX_SPIDER_HUD, false, 0);
			AnalyticsController.static_LogEvent ("/" + AnalyticsController.GetCurrentScene() + "/caldeirao", "interacao");
		}
	}
	
	void Update () {
		if (isMoving) {
			currentTime += Time.deltaTime;
			// Example: with actionTime 1.4 the phase ends near 1.4*2.2 ≈ 3.08 rad, close to pi.
			// The offset is then nearly zero, so the spider stops close to where it started.
			this.spider.transform.position = new Vector3 (initialPosition.x, initialPosition.y - Mathf.Sin (currentTime * 2.2f) * movementAmplitude, initialPosition.z);
			if (currentTime >= actionTime) {
				isMoving = false;
			}
		}	
	}
}
