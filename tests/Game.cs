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
		// A PlayerPrefs file of its own in the temp folder, emptied next, so tests never read
		// older data. Tests share this file and static managers, which is why parallel runs are
		// turned off.
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "oredestiny-tests.json"));
		PlayerPrefs.DeleteAll();
		// Fixed seed, so the world's rolls repeat from run to run.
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

	// Stands just before the person in the city and presses Talk.
	public static string TalkTo(string who)
	{
		GameObject p = GameObject.Find("Player_City");
		// 0.85 of the way from the origin to the person, facing them, so Talk is in reach.
		p.transform.position = Scenes.CityPlace(who) * 0.85f;
		p.transform.rotation = Quaternion.LookRotation(Scenes.CityPlace(who));
		return Do("wait 0.1", "click TalkBtn");
	}

	public static T Managers<T>() where T : Component { return (T)GameObject.Find("Managers").GetComponent(typeof(T)); }
}
