/*
 * Holds a serialized path into a Resources folder and loads the asset there on demand. The first
 * synchronous Get result is kept in a per-instance cache. The typed subclasses fix the type
 * argument, and each non-generic subclass also reports that type through a static AssetType.
 * LoadAsync always issues a new request and never fills the cache. Unload releases the cached
 * asset and clears it, so the next Get loads again.
 */
using System;
using UnityEngine;

/// <summary>
/// Generic form for any UnityEngine.Object type; unlike the named subclasses below, it has no
/// LoadAsync or AssetType of its own.
/// </summary>
[System.Serializable]
public class ResourceAsset<T> : ResourceAsset where T : UnityEngine.Object
{
	//--------------------------------------------------------------------------
	// Actions.

	public T Get() => Get<T>();
};

[System.Serializable]
public class ResourceGameObject : ResourceAsset
{
	//--------------------------------------------------------------------------
	// Actions.

	public GameObject Get() => Get<GameObject>();

	/// <summary>
	/// The caller must wait for the request and read its asset; the cache used by Get is left
	/// untouched.
	/// </summary>
	public ResourceRequest LoadAsync() => LoadAsync<GameObject>();

	//--------------------------------------------------------------------------
	// Helpers.

	public static System.Type AssetType() => typeof(GameObject);
};

[System.Serializable]
public class ResourceAudioClip : ResourceAsset
{
	//--------------------------------------------------------------------------
	// Actions.

	public AudioClip Get() => Get<AudioClip>();

	public ResourceRequest LoadAsync() => LoadAsync<AudioClip>();

	//--------------------------------------------------------------------------
	// Helpers.

	public static System.Type AssetType() => typeof(AudioClip);
};

[System.Serializable]
public class ResourceTextAsset : ResourceAsset
{
	//--------------------------------------------------------------------------
	// Actions.

	public TextAsset Get() => Get<TextAsset>();

	public ResourceRequest LoadAsync() => LoadAsync<TextAsset>();

	//--------------------------------------------------------------------------
	// Helpers.

	public static System.Type AssetType() => typeof(TextAsset);
};

[System.Serializable]
public class ResourceTexture : ResourceAsset
{
	//--------------------------------------------------------------------------
	// Actions.

	public Texture Get() => Get<Texture>();

	public ResourceRequest LoadAsync() => LoadAsync<Texture>();

	//--------------------------------------------------------------------------
	// Helpers.

	public static System.Type AssetType() => typeof(Texture);
};

[Serializable]
public class ResourceSprite : ResourceAsset
{
	//--------------------------------------------------------------------------
	// Actions.

	public Sprite Get() => Get<Sprite>();

	public ResourceRequest LoadAsync() => LoadAsync<Sprite>();
	
	//--------------------------------------------------------------------------
	// Helpers.

	public static Type AssetType() => typeof(Sprite);
}

[Serializable]
public class ResourceRuntimeAnimatorController : ResourceAsset
{
	//--------------------------------------------------------------------------
	// Actions.

	public RuntimeAnimatorController Get() => Get<RuntimeAnimatorController>();

	public ResourceRequest LoadAsync() => LoadAsync<RuntimeAnimatorController>();
	
	//--------------------------------------------------------------------------
	// Helpers.

	public static Type AssetType() => typeof(RuntimeAnimatorController);
}

[Serializable]
public class ResourceScriptableObject : ResourceAsset
{
	//--------------------------------------------------------------------------
	// Actions.

	public ScriptableObject Get() => Get<ScriptableObject>();

	public ResourceRequest LoadAsync() => LoadAsync<ScriptableObject>();
	
	//--------------------------------------------------------------------------
	// Helpers.

	public static Type AssetType() => typeof(ScriptableObject);
}

/// <summary>
/// Base for all typed wrappers; the subclasses add no state, only fixed type arguments.
/// </summary>
[System.Serializable]
public class ResourceAsset
{
	//--------------------------------------------------------------------------
	// Data: the asset's path under a Resources folder, as Resources.Load takes it.

	[SerializeField] protected string path;

	/// <summary>
	/// Not serialized, so each instance starts with an empty cache and loads on its first Get.
	/// </summary>
	private UnityEngine.Object loaded;

	//--------------------------------------------------------------------------
	// Actions.

	public T Get<T>() where T : UnityEngine.Object
	{
		// Unity's null check is also true for a destroyed object, and a failed load leaves null,
		// so both cases cause a fresh load on the next call.
		if (loaded == null)
			loaded = Resources.Load<T>(path);
		// A cached asset of another type yields null here and is not reloaded as T.
		return loaded as T;
	}

	/// <summary>
	/// Runs apart from the cache, so a later Get still loads synchronously.
	/// </summary>
	public ResourceRequest LoadAsync<T>() where T : UnityEngine.Object => Resources.LoadAsync<T>(path);

	public void Unload()
	{
		// Resources.UnloadAsset does not accept GameObjects, so a cached prefab is only dropped
		// from the cache.
		if (loaded != null && !(loaded is GameObject))
			Resources.UnloadAsset(loaded);
		// Cleared in every case so that Get loads again.
		loaded = null;
	}
};
