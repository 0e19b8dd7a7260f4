/*
 * Holds a list of FridgeFood entries as an editor-creatable asset.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class FridgeData : ScriptableObject {
	//variable
	public List<FridgeFood> fridge;
}
