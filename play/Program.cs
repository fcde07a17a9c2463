// The start: builds the scenes as the player's .unity files would, loads the first one and runs
// the frame loop, reading the screen commands from standard input.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start();
		Console.WriteLine(Host.Screen());
		string line;
		while(!UnityEngine.Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if(line.Trim() == "") continue;
			Console.WriteLine("> " + line.Trim());
			Console.WriteLine(Host.Command(line));
		}
		UnityEngine.PlayerPrefs.Save();
	}
}
