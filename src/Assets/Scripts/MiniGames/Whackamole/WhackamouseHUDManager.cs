/*
 * Writes the current score into a text mesh on the in-game HUD.
 */
using UnityEngine;

public class WhackamouseHUDManager : MonoBehaviour {

	public TextMesh scoreDisplay;

	public void UpdateDisplay(int score, int coins){
		scoreDisplay.text = score.ToString();
	}
}
