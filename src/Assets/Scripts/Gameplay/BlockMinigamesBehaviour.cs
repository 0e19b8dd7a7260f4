/*
 * Hides this blocker once the tamagotchi reaches the required level, otherwise showing that level.
 */
using UnityEngine;

public class BlockMinigamesBehaviour : MonoBehaviour {
	public int levelRequired;
    public TextMesh textLevel;
	
	void OnEnable () {
		UpdateDisplay ();
        textLevel.text = levelRequired.ToString();
	}

	public void UpdateDisplay () {
		// The +1 means a level 4 tamagotchi already unlocks a requirement of 5.
		if (TamagotchiController.instance.myTamagotchiAttributes.level + 1 >= levelRequired) {
            gameObject.SetActive(false);
		}
	}
}
