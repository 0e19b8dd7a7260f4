// Stand-in for 2D Toolkit's sprites (the tk2d plug-in is not here): a sprite from a collection of blank placeholder
// definitions, with its colour, its current sprite and its bounds.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Headless;

public class tk2dSpriteDefinition
{
	public string name;
	public Vector3 boundsDataCenter, boundsDataExtents = new Vector3(0.5f, 0.5f, 0f);
	public tk2dSpriteDefinition(string name) { this.name = name; }
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public int Count { get { return spriteDefinitions.Length; } }
	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++) if (spriteDefinitions[i].name == name) return i;
		return 0;
	}
	public static tk2dSpriteCollectionData Blank(params string[] names)
	{
		var data = Engine.Asset(new GameObject("SpriteCollection")).AddComponent<tk2dSpriteCollectionData>();
		data.spriteDefinitions = System.Array.ConvertAll(names, n => new tk2dSpriteDefinition(n));
		return data;
	}
}

public class tk2dBaseSprite : MonoBehaviour, IDescribed
{
	public tk2dSpriteCollectionData collection;
	public int spriteId;
	[SerializeField] Color spriteColor = Color.white;
	bool fading;
	public Vector3 scale = Vector3.one;
	/// <summary>The sprite's colour; a fade that ends, fully shown or fully hidden, goes to the log.</summary>
	public Color color
	{
		get { return spriteColor; }
		set
		{
			spriteColor = value;
			if (value.a > 0f && value.a < 1f) fading = true;
			else if (fading) { fading = false; Debug.Log("[sprite] " + name + ": " + (CurrentSprite != null ? CurrentSprite.name : "none") + (value.a >= 1f ? " faded in" : " faded out")); }
		}
	}
	public tk2dSpriteCollectionData Collection { get { return collection; } }
	public tk2dSpriteDefinition CurrentSprite { get { return collection != null && collection.Count > 0 ? collection.spriteDefinitions[spriteId] : null; } }
	/// <summary>An id out of the collection is clamped into it, as 2D Toolkit does.</summary>
	public void SetSprite(int newSpriteId)
	{
		int id = Mathf.Clamp(newSpriteId, 0, collection.Count - 1);
		if (id != spriteId) Debug.Log("[sprite] " + name + ": " + collection.spriteDefinitions[id].name);
		spriteId = id;
	}
	public void SetSprite(string spriteName) { SetSprite(collection.GetSpriteIdByName(spriteName)); }
	public Bounds GetBounds()
	{
		var def = CurrentSprite;
		return def == null ? new Bounds() : new Bounds(def.boundsDataCenter, Vector3.Scale(def.boundsDataExtents * 2f, scale));
	}
	public string Describe() { return "sprite " + (CurrentSprite != null ? CurrentSprite.name : "none") + (color != Color.white ? " " + color : ""); }
}

public class tk2dSprite : tk2dBaseSprite { }
