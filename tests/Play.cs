using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A game started at a scene with a fresh data folder, driven by the player's commands.</summary>
public sealed class Play : IDisposable
{
	public readonly string DataPath;
	readonly bool ownsData;
	public readonly StringWriter Output = new StringWriter();
	public readonly List<string> Loaded = new List<string>();
	readonly Commands commands;

	// The game's static fields as a fresh process has them, restored before each game.
	static readonly List<(FieldInfo field, object value, object[] items)> statics = typeof(SoundController).Assembly.GetTypes()
		.Where(t => !t.IsGenericTypeDefinition)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral)
		.Select(f => { var v = f.GetValue(null); var list = v as System.Collections.IList; return (f, v, list != null && !list.IsFixedSize ? list.Cast<object>().ToArray() : null); }).ToList();

	/// <summary>A new game made through the Customization screens: a girl, a skin and a hair colour, the second wand, a name.</summary>
	public static readonly string[] NewGame =
	{
		"click PlayButton", "wait 5", "click GenderScreen(Clone)/Buttons/Female",
		"click SkinColor(Clone)/2", "click SkinColor(Clone)/Buttons/Next", "click HairColor(Clone)/1", "click HairColor(Clone)/Buttons/Next",
		"click WandSelectionScreen(Clone)/1", "click WandSelectionScreen(Clone)/Buttons/Next",
		"type NameSelect(Clone)/Input Merlina", "click NameSelect(Clone)/Buttons/OK", "wait 3",
	};

	/// <summary>A game at a scene, in a fresh data folder or in another game's (a restart); the sleep window, an inspector
	/// value, is set around the present hour: away from it, or (asleep) over it.</summary>
	public Play(string scene, string dataPath = null, bool asleep = false)
	{
		// Only a game that made its own folder deletes it. A restart on another game's folder
		// leaves the folder to the game that made it.
		ownsData = dataPath == null;
		DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		// Each static goes back to the value it held when this class first read them. Read-only
		// lists keep the same object, so they are emptied and refilled with the items read then.
		foreach (var (field, value, items) in statics)
		{
			if (items != null) { var list = (System.Collections.IList)value; list.Clear(); foreach (var item in items) list.Add(item); }
			// Init-only fields cannot be set, so a list held in one is reset only through the
			// refill above.
			if (!field.IsInitOnly) field.SetValue(null, value);
		}
		int hour = DateTime.Now.Hour;
		// At 10 o'clock awake, the window is 13 to 14. Asleep, it is 9 to 11, which covers the
		// present hour. At 23 asleep, it wraps to 22 to 0.
		Scenes.SleepStartHour = (hour + (asleep ? 23 : 3)) % 24;
		Scenes.SleepEndHour = (hour + (asleep ? 1 : 4)) % 24;
		// Removed again in Dispose, so a later game does not add to this list.
		Engine.SceneLoaded += Loaded.Add;
		commands = new Commands(DataPath, scene, Output);
	}

	public void Do(params string[] lines) { foreach (var line in lines) commands.Execute(line); }

	/// <summary>A saved game past the tutorial, continued at a scene as a second run of the game would.</summary>
	public static Play SavedGame(string scene, bool asleep = false)
	{
		string data;
		// A folder is passed in, so the first game does not delete it on Dispose. The returned
		// game deletes it through ownsSavedGame instead.
		using (var first = new Play("Lobby", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"))))
		{
			first.Do(NewGame);
			// Marks the tutorial as completed, so the second run is past it.
			PlayerPrefs.SetInt("TutorialPhaseCompleted", 1);
			data = first.DataPath;
		}
		var play = new Play(scene, data, asleep);
		play.ownsSavedGame = true;
		return play;
	}
	bool ownsSavedGame;
	public GameObject this[string path] { get { return Commands.Find(path); } }

	public void Dispose()
	{
		// Unsubscribed before the assertion, so a failing assertion still leaves the handler
		// removed.
		Engine.SceneLoaded -= Loaded.Add;
		Assert.Empty(Engine.Exceptions);
		if (ownsData || ownsSavedGame) Directory.Delete(DataPath, true);
	}
}
