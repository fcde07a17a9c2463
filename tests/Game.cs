// Starts the program as `dotnet run --project play` does, on a fresh PlayerPrefs file, and drives
// it with the screen's commands.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static void Start()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "oredestiny-tests.json"));
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.seed = 1;
		Engine.QuitRequested = false;
		Engine.ResetClock();
		Host.Start();
	}

	// The screen after the command, as the program prints it.
	public static string Do(params string[] commands)
	{
		string screen = "";
		foreach(string c in commands) screen = Host.Command(c);
		return screen;
	}

	public static T Managers<T>() where T : Component { return (T)GameObject.Find("Managers").GetComponent(typeof(T)); }
}
