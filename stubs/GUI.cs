// Stand-in for Unity's immediate GUI (UnityEngine): each frame's calls are recorded as the screen;
// a Button returns true in the frame in which the host clicked it, a TextField the text typed.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public string name = "";
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public Vector2 contentOffset;
		public TextAnchor alignment;
		public bool wordWrap;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }
		public GUIStyle(GUIStyle other) { name = other.name; font = other.font; fontSize = other.fontSize; contentOffset = other.contentOffset; }
		public static implicit operator GUIStyle(string name) { return GUI.skin.GetStyle(name); }
	}

	public class GUISkin : Object
	{
		Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
		public Font font;
		public GUIStyle GetStyle(string name)
		{
			GUIStyle s;
			if(!styles.TryGetValue(name, out s)) styles[name] = s = new GUIStyle(name);
			return s;
		}
		public GUIStyle box { get { return GetStyle("Box"); } set { } }
		public GUIStyle button { get { return GetStyle("Button"); } set { } }
		public GUIStyle label { get { return GetStyle("Label"); } set { } }
		public GUIStyle textField { get { return GetStyle("TextField"); } set { } }
	}

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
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
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static bool enabled = true;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		// The host clicks the button of the last screen that shows this text (or style name), n-th of that text.
		public static void Click(string text, int ordinal) { clickText = text; clickOrdinal = ordinal; }
		public static void Type(string text) { typed = text; }

		internal static void BeginFrame() { frame = new List<Widget>(); current = null; matrix = Matrix4x4.identity; }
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

		public static bool Button(Rect r, string text) { return Button(r, text, skin.button); }
		public static bool Button(Rect r, Texture image) { return Button(r, image != null ? image.name : "", skin.button); }
		public static bool Button(Rect r, Texture image, GUIStyle style) { return Button(r, image != null ? image.name : "", style); }
		public static bool Button(Rect r, GUIContent content, GUIStyle style) { return Button(r, content.text, style); }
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
		public static bool RepeatButton(Rect r, string text, GUIStyle style) { return Button(r, text, style); }

		public static void Box(Rect r, string text) { Record("box", text); }
		public static void Box(Rect r, string text, GUIStyle style) { Record("box", text); }
		public static void Box(Rect r, Texture image) { Record("image", image != null ? image.name : ""); }
		public static void Box(Rect r, Texture image, GUIStyle style) { Record("image", image != null ? image.name : ""); }
		public static void Label(Rect r, string text) { Record("label", text); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("label", text); }
		public static void Label(Rect r, Texture image) { Record("image", image != null ? image.name : ""); }
		public static void DrawTexture(Rect r, Texture image) { Record("image", image != null ? image.name : ""); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { DrawTexture(r, image); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend) { DrawTexture(r, image); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend, float aspect) { DrawTexture(r, image); }
		public static string TextField(Rect r, string text) { return TextField(r, text, skin.textField); }
		public static string TextField(Rect r, string text, int maxLength) { return TextField(r, text, skin.textField); }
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
		public static void RotateAroundPivot(float angle, Vector2 pivot) { }
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) { }
	}

	public struct Matrix4x4
	{
		public static Matrix4x4 identity { get { return new Matrix4x4(); } }
	}
}
