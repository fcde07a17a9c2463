// Stand-in for Unity's immediate GUI (UnityEngine): each frame's calls are recorded as the screen;
// a Button returns true in the frame in which the host clicked it, a TextField the text typed.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleToFit }

	public class GUIStyle
	{
		public string name = "";
		public Font font;
		public int fontSize;
		public Vector2 contentOffset;
		public GUIStyle(string name) { this.name = name; }
	}

	public class GUISkin : Object
	{
		Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
		public GUIStyle GetStyle(string name)
		{
			GUIStyle s;
			if(!styles.TryGetValue(name, out s)) styles[name] = s = new GUIStyle(name);
			return s;
		}
	}

	public static class GUI
	{
		public class Widget
		{
			public string kind, text;
			public int ordinal;
		}

		static GUISkin defaultSkin = new GUISkin(), current;
		static List<Widget> frame = new List<Widget>();
		public static List<Widget> Shown = new List<Widget>();
		static string clickText, typed;
		static int clickOrdinal;

		public static GUISkin skin { get { return current != null ? current : defaultSkin; } set { current = value; } }
		public static Color color = Color.white;

		// The host clicks the button of the last screen that shows this text (or style name), n-th of that text.
		public static void Click(string text, int ordinal) { clickText = text; clickOrdinal = ordinal; }
		public static void Type(string text) { typed = text; }

		internal static void BeginFrame() { frame = new List<Widget>(); current = null; }
		internal static void EndFrame() { Shown = frame; clickText = null; }

		static Widget Record(string kind, string text)
		{
			Widget w = new Widget();
			w.kind = kind;
			w.text = text == null ? "" : text;
			foreach(Widget o in frame) if(o.kind == kind && o.text == w.text) w.ordinal++;
			frame.Add(w);
			return w;
		}

		static string Name(string text, GUIStyle style) { return !string.IsNullOrEmpty(text) || style == null ? text : style.name; }

		public static bool Button(Rect r, string text, GUIStyle style)
		{
			Widget w = Record("button", Name(text, style));
			if(clickText != null && w.text == clickText && w.ordinal == clickOrdinal)
			{
				clickText = null;
				return true;
			}
			return false;
		}

		public static void Box(Rect r, string text) { Record("box", text); }
		public static void Box(Rect r, string text, GUIStyle style) { Record("box", text); }
		public static void Label(Rect r, string text) { Record("label", text); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("label", text); }
		public static void DrawTexture(Rect r, Texture image) { Record("image", image != null ? image.name : ""); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { DrawTexture(r, image); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend, float aspect) { DrawTexture(r, image); }
		/// <summary>
		/// The maxLength argument is ignored in this stub, unlike Unity, which cuts typed text to
		/// that length.
		/// </summary>
		public static string TextField(Rect r, string text, int maxLength, GUIStyle style) { return TextField(r, text, style); }
		public static string TextField(Rect r, string text, GUIStyle style)
		{
			if(typed != null) { text = typed; typed = null; }
			Record("field", text);
			return text;
		}
	}

	public static class GUIUtility
	{
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which rotates the GUI matrix so that later GUI
		/// calls draw rotated around the pivot.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivot) { }
	}
}
