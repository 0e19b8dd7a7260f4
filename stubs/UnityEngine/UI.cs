// Stand-in for Unity's UI, Events and SceneManagement namespaces.
using System;
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	[Serializable]
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}
	[Serializable]
	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
	}
	public class Text : Graphic, IDescribed
	{
		public string text = "";
		public int fontSize;
		public Font font;
		public string Describe() { return "text \"" + text + "\"" + (color != Color.white ? " " + color : ""); }
	}
	public class Image : Graphic, IDescribed
	{
		public Sprite sprite;
		public float fillAmount = 1f;
		/// <summary>
		/// This stub does nothing, whereas Unity resizes the RectTransform to the sprite's size.
		/// </summary>
		public void SetNativeSize() { }
		public string Describe() { return (enabled ? "image " : "hidden image ") + (sprite != null ? sprite.name : "none") + (color != Color.white ? " " + color : ""); }
	}
	public class Selectable : Behaviour { public bool interactable = true; }
	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
	public class Scrollbar : Selectable { public float value; }
	public class Slider : Selectable { public float value, minValue, maxValue = 1f; }
}

namespace UnityEngine
{
	public class RectTransform : Component { public Vector2 anchoredPosition, sizeDelta; }
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Canvas : Behaviour { public Camera worldCamera; public RenderMode renderMode; public int sortingOrder; public string sortingLayerName = "Default"; }
	public class CanvasGroup : Behaviour { public float alpha = 1f; public bool interactable = true, blocksRaycasts = true; }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get { return Application.loadedLevelName; } }
		public int buildIndex { get { return Application.loadedLevel; } }
	}
	public enum LoadSceneMode { Single, Additive }
	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(); }
		public static void LoadScene(string name) { Application.LoadLevel(name); }
		public static void LoadScene(int index) { Application.LoadLevel(index); }
		/// <summary>
		/// The mode is ignored, so an Additive load acts like Single, unlike Unity, which keeps the
		/// current scene loaded.
		/// </summary>
		public static void LoadScene(string name, LoadSceneMode mode) { Application.LoadLevel(name); }
	}
}
