/*
 * Each frame, pins the global tamagotchi to the shower or sink anchor named by currentPlaceToStay,
 * and registers itself as the static instance.
 */
using UnityEngine;

public class ScrollTamagotchi : MonoBehaviour 
{
	public static ScrollTamagotchi instance;

	public Transform sinkPos;
	public Transform showerPos;

	public BathroomScroll.CurrentBathroomPlace currentPlaceToStay;
    	
	void Awake()
	{
		instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Any other place value leaves the tamagotchi's position alone.
		if(currentPlaceToStay == BathroomScroll.CurrentBathroomPlace.SHOWER)
		{
			TamagotchiController.instance.transform.position = showerPos.position;
		}
		else if(currentPlaceToStay == BathroomScroll.CurrentBathroomPlace.SINK)
		{
			TamagotchiController.instance.transform.position = sinkPos.position;
		}
	}
}
