/*
 * Hides its own GameObject at start whenever it is sleep time.
 */
using UnityEngine;

public class MakeSleepLeocadia : MonoBehaviour 
{
	void Start () 
	{
		if(GameActionsController.instance.IsInSleepTime())
		{
			gameObject.SetActive(false);
		}
	}
	
}
