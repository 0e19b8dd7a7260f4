// Stand-in for 2D Toolkit's buttons, UI controls, sprite animator and clipped sprite (the tk2d plug-in is not here).
// tk2dButton carries the game's own additions to it: sendSelf, sendAction/actionToExecute, sendSpell/spellToSend and
// the objects that always hear its clicks.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Headless;

public class tk2dButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName = "";
	public bool sendSelf;
	public bool sendAction;
	public ExecutableActions actionToExecute;
	public bool sendSpell;
	public Spell spellToSend;
	readonly List<GameObject> alwaysListening = new List<GameObject>();
	GameObject waitingForClick;

	public void SetObjectAlwaysListenClick(GameObject listener) { alwaysListening.Add(listener); }
	void SetObjectWaitingForClick(GameObject waiting) { waitingForClick = waiting; }

	// A tap on the button sends its message to its target, then tells the listeners.
	void OnMouseUpAsButton()
	{
		if (!enabled) return;
		if (targetObject != null && messageName != "")
		{
			if (sendSelf) targetObject.SendMessage(messageName, gameObject);
			else if (sendAction) targetObject.SendMessage(messageName, actionToExecute);
			else if (sendSpell) targetObject.SendMessage(messageName, spellToSend);
			else targetObject.SendMessage(messageName);
		}
		foreach (var listener in alwaysListening) if (listener != null) listener.SendMessage("Click", SendMessageOptions.DontRequireReceiver);
		if (waitingForClick != null) { var waiting = waitingForClick; waitingForClick = null; waiting.SendMessage("ColliderWasClicked", SendMessageOptions.DontRequireReceiver); }
	}
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Vector2 clipBottomLeft = Vector2.zero, clipTopRight = Vector2.one;
}

public class tk2dUIProgressBar : MonoBehaviour, IDescribed
{
	public tk2dClippedSprite clippedSpriteBar;
	[SerializeField] float value;
	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); if (clippedSpriteBar != null) clippedSpriteBar.clipTopRight = new Vector2(this.value, 1f); }
	}
	public string Describe() { return "bar " + value.ToString("0.00"); }
}

/// <summary>A slider: the player's `type` drags it to the value typed (0 to 1).</summary>
public class tk2dUIScrollbar : MonoBehaviour, IDescribed, ITypable
{
	public void Type(string typed) { Value = float.Parse(typed, System.Globalization.CultureInfo.InvariantCulture); }
	[SerializeField] float value;
	public float Value { get { return value; } set { this.value = Mathf.Clamp01(value); } }
	public void SetScrollPercentWithoutEvent(float percent) { value = Mathf.Clamp01(percent); }
	public string Describe() { return "scrollbar " + value.ToString("0.00"); }
}

/// <summary>A text field: the player's `type` writes into it and selects it.</summary>
public class tk2dUITextInput : MonoBehaviour, ITypable, IDescribed
{
	public int maxCharacterLength = 30;
	public bool isSelected;
	[SerializeField] string text = "";
	public string Text { get { return text; } set { text = value.Length > maxCharacterLength ? value.Substring(0, maxCharacterLength) : value; } }
	public void Type(string typed) { isSelected = true; Text = typed; }
	public string Describe() { return "input \"" + text + "\""; }
}

public class tk2dSpriteAnimationClip { public string name; public tk2dSpriteAnimationClip(string name) { this.name = name; } }

/// <summary>Plays named clips, with no frames: a clip plays until it is stopped or another plays.</summary>
public class tk2dSpriteAnimator : MonoBehaviour, IDescribed
{
	public string defaultClipName = "idle";
	tk2dSpriteAnimationClip current;
	bool playing;
	public tk2dSpriteAnimationClip CurrentClip { get { return current ?? (current = new tk2dSpriteAnimationClip(defaultClipName)); } }
	public bool Playing { get { return playing; } }
	public bool IsPlaying(string name) { return playing && CurrentClip.name == name; }
	public void Play(string name) { current = new tk2dSpriteAnimationClip(name); playing = true; }
	public void Play() { playing = true; }
	public void Stop() { playing = false; }
	public string Describe() { return "clip " + CurrentClip.name + (playing ? " playing" : ""); }
}
