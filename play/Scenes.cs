// The host's part of the scenes: what the .unity files and prefabs would hold. Art is a blank
// placeholder: textures, fonts and materials are empty objects with a name.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Runs once at startup and only fills the registries; no scene is built until Engine.Load is
	/// called with one of these names.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("boot", Boot);
		Engine.RegisterScene("Title", Title);
		RegisterResources();
		RegisterMain();
		RegisterCity();
		RegisterBattle();
	}

	static partial void RegisterMain();
	static partial void RegisterCity();
	static partial void RegisterBattle();

	static void RegisterResources()
	{
		Engine.RegisterResource("jpneng", Art<Font>("jpneng"));
		Engine.RegisterResource("traditional", Art<Font>("traditional"));
		Engine.RegisterResource("simple", Art<Font>("simple"));
		foreach(string bgm in new string[] { "BGM_Title", "BGM_Main", "BGM_City", "BGM_Battle" })
			Engine.RegisterResource(bgm, Prefab(bgm, typeof(AudioSource)));
	}

	/// <summary>
	/// Each call makes a new, distinct object carrying only the name, so two calls with the same
	/// name give two objects; T needs a public parameterless constructor.
	/// </summary>
	public static T Art<T>(string name) where T : UnityEngine.Object, new()
	{
		T art = new T();
		art.name = name;
		return art;
	}

	/// <summary>
	/// Names run from name0 up to name plus count-1: Textures("FG", 30) gives FG0 to FG29.
	/// </summary>
	public static Texture2D[] Textures(string name, int count)
	{
		Texture2D[] textures = new Texture2D[count];
		for(int i = 0; i < count; i++) textures[i] = Art<Texture2D>(name + i);
		return textures;
	}

	// A scene object with these components, added in this order.
	public static GameObject Obj(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach(Type t in components) go.AddComponent(t);
		return go;
	}

	public static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = Obj(name, components);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	// An object outside the scene, for Resources.Load and Instantiate.
	public static GameObject Prefab(string name, params Type[] components)
	{
		// The flag is saved and restored in finally rather than cleared. A call made while
		// Labelled already has it raised keeps it raised, and a throwing constructor cannot leave
		// it on.
		bool was = Engine.MakingPrefab;
		Engine.MakingPrefab = true;
		try { return Obj(name, components); }
		finally { Engine.MakingPrefab = was; }
	}

	/// <summary>
	/// A missing component yields null through the cast rather than an exception.
	/// </summary>
	public static T Get<T>(GameObject go) where T : Component { return (T)go.GetComponent(typeof(T)); }

	/// <summary>
	/// Both targets start at DefaultPos and DefaultLook, so the camera holds its place until a
	/// scene or an event moves those anchors or repoints the targets.
	/// </summary>
	public static CameraControll MainCamera(Vector3 position)
	{
		GameObject cam = Obj("Main Camera", typeof(Camera), typeof(CameraControll));
		cam.tag = "MainCamera";
		cam.transform.position = position;
		CameraControll control = Get<CameraControll>(cam);
		control.FadeTexture = Art<Texture2D>("fade");
		control.DefaultPos = Obj("CameraPos").transform;
		control.DefaultPos.position = position;
		control.DefaultLook = Obj("CameraLook").transform;
		control.PosTarget = control.DefaultPos;
		control.LookTarget = control.DefaultLook;
		return control;
	}

	public static void Sound(string bgm)
	{
		// Each call adds its own SoundSystem object.
		Get<SoundSystem>(Obj("SoundSystem", typeof(SoundSystem))).bgm = bgm;
	}

	static void Boot()
	{
		Obj("top", typeof(top));
	}

	static void Title()
	{
		Engine.GroundY = 0;
		GameObject managers = Obj("Managers", typeof(TitleManager), typeof(TitleGUI), typeof(TitleScript));
		TitleGUI gui = Get<TitleGUI>(managers);
		gui.Skin = Art<GUISkin>("TitleSkin");
		gui.Logo = Art<Texture2D>("Logo");
		gui.CHLogo = Art<Texture2D>("CHLogo");
		gui.BG = Textures("BG", 10);
		gui.FG = Textures("FG", 30);
		gui.BackGround = Get<GUITexture>(Obj("BackGround", typeof(GUITexture)));
		gui.Title = Get<GUITexture>(Obj("Title", typeof(GUITexture)));
		MainCamera(new Vector3(0, 2, -10));
		Sound("BGM_Title");
		Obj("Sky", typeof(MeshRenderer), typeof(ScrollUV));
		Obj("Circle1", typeof(MeshRenderer), typeof(CircleRotate1));
		Obj("Circle2", typeof(MeshRenderer), typeof(CircleRotate2));
	}
}
