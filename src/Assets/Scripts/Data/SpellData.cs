/*
 * Holds one SpellDetails entry as an editor-creatable ScriptableObject asset.
 */
using UnityEngine;

[CreateAssetMenu]
public class SpellData : ScriptableObject {
	//variable
	public SpellDetails spell;
}
