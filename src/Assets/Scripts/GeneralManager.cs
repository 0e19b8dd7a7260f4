using UnityEngine;

// Holds the game's managers across scenes; deleting the game destroys it.
public class GeneralManager : MonoBehaviour
{
	public static GeneralManager instance;

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
}
