/*
 * Drives a headless game from text lines: the constructor resets the engine to a data folder,
 * registers the scenes and starts one, then each Execute call splits a line, dispatches on its
 * first word and reports to the given writer. Object arguments are looked up among active objects
 * and checked by With before the action runs.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Headless;

/// <summary>The player's commands, one a line; the tests drive the game through them too.</summary>
public class Commands
{
	readonly TextWriter output;

	public Commands(string dataPath, string scene, TextWriter output)
	{
		this.output = output;
		Engine.Reset(dataPath);
		Scenes.Register();
		Engine.StartScene(scene);
	}

	/// <summary>Runs one command; false once the player quits.</summary>
	public bool Execute(string line)
	{
		// At most three parts: the command, the first argument, and the rest with its spaces kept,
		// so "type Name hello world" gives ["type", "Name", "hello world"].
		var words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		// Bad numbers, missing words, unknown key names and a bare "click" are reported and the
		// session goes on; other exceptions propagate.
		try { return Execute(words, line); }
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException)
		{
			output.WriteLine("bad command: " + line.Trim());
			return true;
		}
	}

	bool Execute(string[] words, string line)
	{
		switch (words[0])
		{
			case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			// The path is everything after "click ", spaces included, so "click Canvas/Play
			// Button" looks up "Canvas/Play Button".
			case "click": var path = line.Trim().Substring(6).Trim(); With(new[] { "click", path }, 2, () => Engine.Click(Find(path))); break;
			case "type": With(words, 2, () => Type(Find(words[1]), words.Length > 2 ? words[2] : "")); break;
			case "key": Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
			case "tilt":
				// Splits on single spaces, so "tilt 0.5 -1" gives x 0.5 and y -1; a doubled space
				// leaves an empty word that fails to parse.
				var xy = line.Trim().Split(' ');
				Input.acceleration = new Vector3(float.Parse(xy[1], CultureInfo.InvariantCulture), float.Parse(xy[2], CultureInfo.InvariantCulture), 0);
				break;
			case "touch": With(words, 3, () => Engine.Touch(Find(words[1]), Find(words[2]))); break;
			case "event": With(words, 2, () => Engine.AnimationEvent(Find(words[1]), words[2])); break;
			case "show": Show(); break;
			case "quit": return false;
			default: output.WriteLine("unknown command: " + words[0]); break;
		}
		return true;
	}

	/// <summary>
	/// Objects are checked before the count, so "touch A" with no object A reports the object
	/// rather than the missing argument.
	/// </summary>
	void With(string[] words, int count, Action action)
	{
		for (int i = 1; i < Math.Min(count, words.Length); i++)
			if (Find(words[i]) == null) { output.WriteLine("no object " + words[i]); return; }
		if (words.Length < count) { output.WriteLine("missing arguments: " + string.Join(" ", words)); return; }
		action();
	}

	/// <summary>An active object by its path in the hierarchy, or by its name alone.</summary>
	public static GameObject Find(string path)
	{
		// GameObject.Find returns only active objects, so a hidden object is reported as missing.
		return GameObject.Find(path);
	}

	static void Type(GameObject target, string text)
	{
		foreach (var input in target.GetComponents<ITypable>()) input.Type(text);
		if (TouchScreenKeyboard.current != null) { TouchScreenKeyboard.current.text = text; TouchScreenKeyboard.current.done = true; }
		Engine.Frame();
	}

	void Show()
	{
		output.WriteLine("[show] scene " + Application.loadedLevelName);
		foreach (var root in Engine.SceneObjects().Where(g => g.transform.parent == null && g.activeSelf)) Show(root, 1);
	}

	void Show(GameObject g, int depth)
	{
		var shown = g.GetComponents<Component>().OfType<IDescribed>()
			.Where(c => !(c is Behaviour b) || b.enabled).Where(c => !(c is Renderer r) || r.enabled).Select(c => c.Describe()).Where(d => d != null);
		output.WriteLine(new string(' ', depth * 2) + g.name + (shown.Any() ? ": " + string.Join("; ", shown) : ""));
		// An inactive object hides its whole subtree; each level down indents two more spaces.
		foreach (Transform child in g.transform) if (child.gameObject.activeSelf) Show(child.gameObject, depth + 1);
	}
}
