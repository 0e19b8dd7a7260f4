using UnityEngine;

// Scrolls the bathroom between its places, left to right: the toothpaste, the sink (where it starts) and the shower.
// Next goes one place right, Previous one place left; the apprentice stays at the sink or in the shower.
public class BathroomScroll : MonoBehaviour
{
	public enum CurrentBathroomPlace
	{
		TOOTHPASTE,
		SINK,
		SHOWER
	}

	public static BathroomScroll instance;

	public CurrentBathroomPlace currentBathroomPlace = CurrentBathroomPlace.SINK;
	public bool moving;

	// The x this object takes at each place, in the order of CurrentBathroomPlace.
	public float[] placePositions = new float[] { 10f, 0f, -10f };
	public float scrollTime = 1f;

	void Awake()
	{
		instance = this;
	}

	public void Next()
	{
		if (!moving && currentBathroomPlace < CurrentBathroomPlace.SHOWER)
			StartCoroutine(ScrollTo(currentBathroomPlace + 1));
	}

	public void Previous()
	{
		if (!moving && currentBathroomPlace > CurrentBathroomPlace.TOOTHPASTE)
			StartCoroutine(ScrollTo(currentBathroomPlace - 1));
	}

	private System.Collections.IEnumerator ScrollTo(CurrentBathroomPlace place)
	{
		moving = true;
		float start = transform.position.x;
		float end = placePositions[(int)place];
		for (float time = 0f; time < scrollTime; time += Time.deltaTime)
		{
			transform.position = new Vector3(Mathf.Lerp(start, end, time / scrollTime), transform.position.y, transform.position.z);
			yield return null;
		}
		transform.position = new Vector3(end, transform.position.y, transform.position.z);
		currentBathroomPlace = place;
		if (ScrollTamagotchi.instance != null)
			ScrollTamagotchi.instance.currentPlaceToStay = place == CurrentBathroomPlace.SHOWER ? CurrentBathroomPlace.SHOWER : CurrentBathroomPlace.SINK;
		moving = false;
	}
}
