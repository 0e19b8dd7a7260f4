/*
 * Moves a TextMesh upward, waits timeShowing, then fades its text and a child sprite to
 * transparent over timeToFade and destroys the object. The bg object is shown or hidden once in
 * Start.
 */
using UnityEngine;
using System.Collections;

public class TextMeshFade : MonoBehaviour {
	public bool fadeOut;
	public float timeShowing = 1;
	public float timeToFade = 0.5f;
	public float speed = 10;
	public bool translate = true;
	private float currentTime;
	public bool useBg;
	public GameObject bg;
	public GameObject statusUp;
	public GameObject statusDown;

	// Use this for initialization
	void Start () {
		StartCoroutine(WaitForFade());
		if(useBg)
		{
			bg.SetActive(true);
		}
		else
		{
			bg.SetActive(false);
		}
	}
	
	IEnumerator WaitForFade()
	{
		yield return new WaitForSeconds(timeShowing);
		this.fadeOut = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(translate)
		{
			this.transform.Translate(0,Time.deltaTime * speed,0);
		}

		if(fadeOut)
		{
			currentTime += Time.deltaTime;
			// Alpha falls linearly. For example, timeToFade 0.5 gives alpha 0.5 at 0.25 s. Lerp
			// clamps, so alpha stays 0 once the ratio passes 1, until the object is destroyed.
			GetComponent<TextMesh>().color = new Color(GetComponent<TextMesh>().color.r, GetComponent<TextMesh>().color.g, GetComponent<TextMesh>().color.b, Mathf.Lerp(1,0,currentTime/timeToFade));
			if(GetComponentInChildren<SpriteRenderer>())
			{
				GetComponentInChildren<SpriteRenderer>().color = new Color(1,1,1, Mathf.Lerp(1,0,currentTime/timeToFade));
			}

			if(currentTime > timeToFade)
			{
				Destroy(this.gameObject);
			}
		}
	}
}
