/*
 * Holds one FoodDetails entry as an editor-creatable ScriptableObject asset.
 */
using UnityEngine;

[CreateAssetMenu]
public class FoodData : ScriptableObject {
	//variable
	public FoodDetails food;
}
