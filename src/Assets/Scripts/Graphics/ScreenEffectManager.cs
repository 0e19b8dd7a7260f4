using System.Collections;
using UnityEngine;

// The spells' screen effects: a coloured fog over the scene until a spell cancels it, an earthquake that shakes the
// camera, and objects that float for a while.
public class ScreenEffectManager : MonoBehaviour
{
	public class ActiveEffect
	{
		public enum Active
		{
			REDFOG,
			GREENFOG,
			BLUEFOG,
			YELLOWFOG,
			EARTHQUAKE,
			FLOATING
		}
	}

	public static ScreenEffectManager instance;

	public GameObject fog;
	public Color redFog = new Color(1f, 0.3f, 0.3f, 0.5f);
	public Color greenFog = new Color(0.3f, 1f, 0.3f, 0.5f);
	public Color blueFog = new Color(0.3f, 0.3f, 1f, 0.5f);
	public Color yellowFog = new Color(1f, 1f, 0.3f, 0.5f);
	public float effectTime = 3f;
	public float shakeAmount = 0.2f;
	public float floatHeight = 0.5f;
	public string floatingTag = "Floating";

	void Awake()
	{
		// A second manager destroys itself, so the first one, kept across scenes by
		// DontDestroyOnLoad, stays the instance.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void ActivateEffect(ActiveEffect.Active effect)
	{
		switch (effect)
		{
			case ActiveEffect.Active.REDFOG: ShowFog(redFog); break;
			case ActiveEffect.Active.GREENFOG: ShowFog(greenFog); break;
			case ActiveEffect.Active.BLUEFOG: ShowFog(blueFog); break;
			case ActiveEffect.Active.YELLOWFOG: ShowFog(yellowFog); break;
			case ActiveEffect.Active.EARTHQUAKE: StartCoroutine(Earthquake()); break;
			case ActiveEffect.Active.FLOATING: StartCoroutine(Floating()); break;
		}
	}

	public void DeactivateFog()
	{
		fog.SetActive(false);
	}

	// Puts back what a running earthquake or floating has moved, when Clear stops it.
	private System.Action restore;

	public void Clear()
	{
		// Stopping a coroutine skips its own reset and its removal from restore, so restore is
		// called here and then emptied.
		StopAllCoroutines();
		if (restore != null)
			restore();
		restore = null;
		DeactivateFog();
	}

	private void ShowFog(Color color)
	{
		fog.GetComponent<SpriteRenderer>().color = color;
		fog.SetActive(true);
	}

	private IEnumerator Earthquake()
	{
		Camera shaken = Camera.main;
		Vector3 rest = shaken.transform.position;
		System.Action back = () => { if (shaken != null) shaken.transform.position = rest; };
		// Registered so Clear can put the camera back; it is taken out again when the shake ends
		// by itself.
		restore += back;
		// The shake also ends early if the camera is destroyed.
		for (float time = 0f; time < effectTime && shaken != null; time += Time.deltaTime)
		{
			shaken.transform.position = rest + (Vector3)(Random.insideUnitCircle * shakeAmount);
			yield return null;
		}
		if (shaken != null)
			shaken.transform.position = rest;
		restore -= back;
	}

	private IEnumerator Floating()
	{
		// Only objects tagged at this moment float; the list is fixed for the whole effect.
		GameObject[] floating = GameObject.FindGameObjectsWithTag(floatingTag);
		Vector3[] rest = new Vector3[floating.Length];
		for (int i = 0; i < floating.Length; i++)
			rest[i] = floating[i].transform.position;
		System.Action back = () => { for (int i = 0; i < floating.Length; i++) if (floating[i] != null) floating[i].transform.position = rest[i]; };
		restore += back;
		for (float time = 0f; time < effectTime; time += Time.deltaTime)
		{
			for (int i = 0; i < floating.Length; i++)
			{
				if (floating[i] != null)
					floating[i].transform.position = rest[i] + Vector3.up * floatHeight * Mathf.Sin(time / effectTime * Mathf.PI);
			}
			yield return null;
		}
		restore -= back;
	}
}
