using UnityEngine;

// The night over the scene while the apprentice sleeps; TamagotchiController shows and hides it.
public class IAmTheNight : MonoBehaviour
{
	public static IAmTheNight instance;

	public Renderer nightRenderer;

	void Awake()
	{
		instance = this;
	}
}
