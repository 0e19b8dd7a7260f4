using System;
using System.Collections.Generic;
using System.IO;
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

	public Play(string scene)
	{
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
