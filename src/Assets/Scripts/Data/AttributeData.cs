/*
 * Holds one TamagotchiAttributes value as an editor-creatable ScriptableObject asset.
 */
using UnityEngine;

[CreateAssetMenu]
public class AttributeData : ScriptableObject {
	//variable
	public TamagotchiAttributes attributes;
}
