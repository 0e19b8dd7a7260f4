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
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public readonly StringWriter Output = new StringWriter();
	public readonly List<string> Loaded = new List<string>();
	readonly Commands commands;

	// The game's static fields as a fresh process has them, restored before each game.
	static readonly List<(FieldInfo field, object value, object[] items)> statics = typeof(SoundController).Assembly.GetTypes()
		.Where(t => !t.IsGenericTypeDefinition)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral)
		.Select(f => { var v = f.GetValue(null); var list = v as System.Collections.IList; return (f, v, list != null && !list.IsFixedSize ? list.Cast<object>().ToArray() : null); }).ToList();

	public Play(string scene)
	{
		foreach (var (field, value, items) in statics)
		{
			if (items != null) { var list = (System.Collections.IList)value; list.Clear(); foreach (var item in items) list.Add(item); }
			if (!field.IsInitOnly) field.SetValue(null, value);
		}
		Engine.SceneLoaded += Loaded.Add;
		commands = new Commands(DataPath, scene, Output);
	}

	public void Do(params string[] lines) { foreach (var line in lines) commands.Execute(line); }
	public GameObject this[string path] { get { return Commands.Find(path); } }

	public void Dispose()
	{
		Engine.SceneLoaded -= Loaded.Add;
		Assert.Empty(Engine.Exceptions);
		Directory.Delete(DataPath, true);
	}
}
