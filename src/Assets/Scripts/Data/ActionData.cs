/*
 * Holds a single TamagotchiSimpleAction as an editor-creatable ScriptableObject asset.
 */
using UnityEngine;

[CreateAssetMenu]
public class ActionData : ScriptableObject {
	//variable
	public TamagotchiSimpleAction action;
}
