/*
 * Holds one ItemRef as an editor-creatable ScriptableObject asset, nothing more.
 */
using UnityEngine;

[CreateAssetMenu]
public class ItemData : ScriptableObject {
	//variable
	public ItemRef item;
}
