// The text screen and its commands: click, type, hold, wait, look, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Registers every scene, loads the boot scene and runs it 0.2 seconds, so a first screen
	/// exists before it is printed.
	/// </summary>
	public static void Start()
	{
		Scenes.Register();
		Engine.Load("boot");
		Engine.Run(0.2f);
	}

	/// <summary>
	/// Splits off the first word as the command; the rest, trimmed, is its argument. Numbers parse
	/// in the invariant culture, so the decimal point is always a dot. An unparsable number, an
	/// unknown command or an empty line gets the usage line.
	/// </summary>
	public static string Command(string line)
	{
		string[] word = line.Trim().Split(new char[] { ' ' }, 2);
		string arg = word.Length > 1 ? word[1].Trim() : "";
		switch(word[0])
		{
			case "click": return Click(arg);
			case "type": GUI.Type(arg); Engine.Run(0.1f); return Screen();
			case "hold":
				string[] hold = arg.Split(' ');
				// "hold KEY" alone holds the key for one second; "hold W 2.5" holds W for 2.5
				// seconds, then releases it and runs 0.1 seconds more.
				float seconds = 1;
				if(hold.Length > 1 && !float.TryParse(hold[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out seconds)) break;
				Input.Hold(hold[0]);
				Engine.Run(seconds);
				Input.Release(hold[0]);
				Engine.Run(0.1f);
				return Screen();
			case "wait":
				float wait;
				if(!float.TryParse(arg, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out wait)) break;
				Engine.Run(wait);
				return Screen();
			case "look": return Look();
			case "quit": Engine.QuitRequested = true; return "";
		}
		return "commands: click N | click TEXT | type TEXT | hold KEY SECONDS | wait SECONDS | look | quit";
	}

	static List<GUI.Widget> Buttons()
	{
		List<GUI.Widget> buttons = new List<GUI.Widget>();
		foreach(GUI.Widget w in GUI.Shown) if(w.kind == "button") buttons.Add(w);
		return buttons;
	}

	/// <summary>
	/// Finds the button in three passes, the first match winning: a 1-based number in range, then
	/// exact text, then a case-insensitive substring. A number out of range falls through to the
	/// text passes.
	/// </summary>
	static string Click(string arg)
	{
		List<GUI.Widget> buttons = Buttons();
		GUI.Widget target = null;
		int n;
		if(int.TryParse(arg, out n) && n >= 1 && n <= buttons.Count) target = buttons[n - 1];
		foreach(GUI.Widget w in buttons) if(target == null && w.text == arg) target = w;
		foreach(GUI.Widget w in buttons) if(target == null && w.text.ToLower().Contains(arg.ToLower())) target = w;
		if(target == null) return "no such button: " + arg + "\n" + Screen();
		GUI.Click(target.text, target.ordinal);
		Engine.Step();
		Engine.Run(0.15f);
		return Screen();
	}

	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		int n = 0;
		// Buttons are numbered in the same order Buttons() returns them, so the numbers shown are
		// the ones click N accepts.
		foreach(GUI.Widget w in GUI.Shown)
			if(w.kind == "button") sb.Append("[" + (++n) + "] button " + Indent(w.text) + "\n");
		foreach(GUI.Widget w in GUI.Shown)
			if(w.kind != "button" && w.text != "") sb.Append(w.kind + ": " + Indent(w.text) + "\n");
		foreach(GameObject go in Engine.Objects())
		{
			GUITexture t = (GUITexture)go.GetComponent(typeof(GUITexture));
			if(t != null && t.enabled && t.texture != null && go.activeInHierarchy) sb.Append("image: " + t.texture.name + "\n");
		}
		return sb.ToString().TrimEnd('\n');
	}

	static string Indent(string text) { return text.Replace("\n", "\n    "); }

	/// <summary>
	/// Reports the scene, the time and the player's position, then every active TextMesh with text,
	/// its line breaks flattened to spaces.
	/// </summary>
	public static string Look()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("scene " + Engine.SceneName + ", time " + Time.time.ToString("F1", CultureInfo.InvariantCulture) + "\n");
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if(player != null) sb.Append("player at " + player.transform.position + "\n");
		foreach(GameObject go in Engine.Objects())
		{
			TextMesh t = (TextMesh)go.GetComponent(typeof(TextMesh));
			if(t != null && t.text != "" && go.activeInHierarchy) sb.Append(t.text.Replace("\n", " ") + " at " + go.transform.position + "\n");
		}
		return sb.ToString().TrimEnd('\n');
	}
}
