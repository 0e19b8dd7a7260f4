using UnityEngine;

public static class GameObjectPlus
{
	// The first descendant of that name, at any depth.
	public static GameObject GetChildByName(this GameObject parent, string name)
	{
		foreach (Transform child in parent.transform)
		{
			if (child.name == name)
				return child.gameObject;
			GameObject found = child.gameObject.GetChildByName(name);
			if (found != null)
				return found;
		}
		return null;
	}
}
