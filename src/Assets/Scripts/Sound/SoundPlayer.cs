using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
	public bool playOnAwake;

	public ClipID clipToPlay;

	/// <summary>
	/// Plays each time the object is enabled, not only the first time.
	/// </summary>
	void OnEnable () 
	{
		if(playOnAwake)
		{
			SoundController.Static_PlaySound(clipToPlay);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
