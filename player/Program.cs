using System;
using UnityEngine.Headless;

public static class Program
{
	// dotnet run --project player -- [--data DIR] [SCENE], then commands on standard input, one a line.
	public static void Main(string[] args)
	{
		string data = "save", scene = "Splash";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else scene = args[i];
		}
		var commands = new Commands(data, scene, Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null && commands.Execute(line)) { }
	}
}
