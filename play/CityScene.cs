// The city scenes: "City" (entered from a base of the map) and "Opening" (the same city playing the
// introduction, its movie's clip stepping the event). The people of the city stand in a ring around
// the player's start, one a facility; art is a blank placeholder.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Registers both scene builders by name, then builds the four Midia outfits as resources.
	/// Engine.MakingPrefab is raised while each one is built and lowered again before it is
	/// registered. All four carry the label "Midia", whatever their resource name.
	/// </summary>
	static partial void RegisterCity()
	{
		Engine.RegisterScene("City", City);
		Engine.RegisterScene("Opening", Opening);
		foreach(string midia in new string[] { "Midia", "Midia_Normal", "Midia_Armor", "Midia_Bunny" })
		{
			Engine.MakingPrefab = true;
			CityAlgo algo = CityNPC(Obj(midia, typeof(CharacterController), typeof(Animation), typeof(CityAlgo)), "Midia");
			Engine.MakingPrefab = false;
			algo.isMidia = true;
			Engine.RegisterResource(midia, algo.gameObject);
		}
	}

	// The ring of people: the guide straight ahead, Midia to his right, and so on clockwise.
	static readonly string[] CityPeople = { "Guide", "Midia", "Bar", "Castle", "Weapon", "Armor", "Horse", "School",
		"Minister", "Army", "Diplomat", "UltRep", "UltKng", "UltEmp", "UltHol", "Townsman" };

	/// <summary>
	/// Places a person on the unit circle around the origin. The angle is the name's index times 2π
	/// divided by the 16 names, with sine on x and cosine on z. Example: Midia, index 1, gives π/8
	/// and about (0.38, 0, 0.92). A name not in the list gets index -1, which lands on the same
	/// point as the last entry, Townsman.
	/// </summary>
	public static Vector3 CityPlace(string who)
	{
		float angle = System.Array.IndexOf(CityPeople, who) * 2 * Mathf.PI / CityPeople.Length;
		return new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle));
	}

	/// <summary>
	/// Turns an object into a person the player can talk to: it is tagged CityNPC, its CityAlgo
	/// gets no walk points, and a TextMesh label hangs 0.3 above it. These labels are what
	/// Host.Look lists.
	/// </summary>
	static CityAlgo CityNPC(GameObject go, string label)
	{
		go.tag = "CityNPC";
		CityAlgo algo = Get<CityAlgo>(go);
		algo.WalkPoint = new GameObject[0];
		// The talk lines the inspector leaves empty.
		foreach(System.Reflection.FieldInfo f in typeof(CityAlgo).GetFields())
			if(f.FieldType == typeof(string[])) f.SetValue(algo, new string[0]);
		GameObject text = Child(go, "Label", typeof(TextMesh));
		text.transform.localPosition = new Vector3(0, 0.3f, 0);
		Get<TextMesh>(text).text = label;
		return algo;
	}

	static CityAlgo Person(string who)
	{
		GameObject go = Obj(who, typeof(CharacterController), typeof(Animation), typeof(CityAlgo));
		go.transform.position = CityPlace(who);
		return CityNPC(go, who);
	}

	/// <summary>
	/// Builds the city: one Managers object carrying the shared components, the GUI art, the
	/// camera, the player with two joysticks and the talk markers, and the ring of people.
	/// </summary>
	static void City()
	{
		Engine.GroundY = 0;
		GameObject managers = Obj("Managers", typeof(PlayerManager), typeof(FlagManager), typeof(CityManager), typeof(CityGUI),
			typeof(CityScript), typeof(UnitDefs), typeof(FactionDefs));
		Get<PlayerManager>(managers).isCity = true;
		CityGUI gui = Get<CityGUI>(managers);
		gui.Skin = Art<GUISkin>("CitySkin");
		gui.TopBar = Art<Texture2D>("TopBar");
		gui.Ring = Art<Texture2D>("Ring");
		gui.Fame = Art<Texture2D>("Fame");
		gui.Bad = Art<Texture2D>("Bad");
		gui.TimeIcn = Art<Texture2D>("TimeIcn");
		gui.BG = Textures("CityBG", 10);
		gui.FG = Textures("FG", 30);
		gui.BackGround = Get<GUITexture>(Obj("BackGround", typeof(GUITexture)));
		MainCamera(new Vector3(0, 1, -1.5f));
		Sound("BGM_City");

		GameObject player = Obj("Player_City", typeof(CharacterController), typeof(Animation), typeof(PlayerControll_City));
		player.tag = "Player";
		PlayerControll_City control = Get<PlayerControll_City>(player);
		control.rotationSpeed = 90;
		control.moveJoystick = Get<Joystick>(Obj("MoveJoystick", typeof(Joystick)));
		control.rotateJoystick = Get<Joystick>(Obj("RotateJoystick", typeof(Joystick)));
		control.TalkPos = Child(player, "TalkPos").transform;
		control.TalkPos.localPosition = new Vector3(0.3f, 0.3f, -0.3f);
		GameObject target = Child(player, "TalkTarget");
		target.tag = "TalkTarget";
		target.transform.localPosition = new Vector3(0, 0, 0.1f);

		Person("Guide").isTutoreal = true;
		// Midia gets no person here, only a MidiaPos marker at her ring slot; her outfits are the
		// resources made in RegisterCity.
		GameObject midia = Obj("MidiaPos");
		midia.tag = "MidiaPos";
		midia.transform.position = CityPlace("Midia");
		Person("Bar").isBar = true;
		Person("Castle").isCastle = true;
		Person("Weapon").isWeapon = true;
		Person("Armor").isArmor = true;
		Person("Horse").isHorse = true;
		Person("School").isSchool = true;
		Person("Minister").isMinister = true;
		Person("Army").isArmy = true;
		Person("Diplomat").isDiplomat = true;
		Person("UltRep").isUltRep = true;
		Person("UltKng").isUltKng = true;
		Person("UltEmp").isUltEmp = true;
		Person("UltHol").isUltHol = true;
		// The townsman's lines must be set after Person returns, because CityNPC resets every
		// public string array of CityAlgo to empty.
		CityAlgo townsman = Person("Townsman");
		townsman.isSimple = true;
		townsman.TalkName = "町人"; townsman.TC_TalkName = "鎮民"; townsman.SC_TalkName = "镇民"; townsman.E_TalkName = "Townsman";
		townsman.TalkStr_Mercenary = new string[] { "いい天気ですね。", "城の衛兵は名声のある人を\n騎士に取り立てるそうですよ。" };
		townsman.TC_TalkStr_Mercenary = new string[] { "今天天氣真好。", "聽說城堡的衛兵會冊封有名聲的人為騎士。" };
		townsman.SC_TalkStr_Mercenary = new string[] { "今天天气真好。", "听说城堡的卫兵会册封有名声的人为骑士。" };
		townsman.E_TalkStr_Mercenary = new string[] { "Nice weather today.", "They say the castle guard knights\nthose who have fame." };
	}

	static void Opening()
	{
		// City must run first so that the Managers object exists for the Find below.
		City();
		Get<CityManager>(GameObject.Find("Managers")).isMovie = true;
		GameObject movie = Obj("OpeningMovie", typeof(Animation), typeof(OpeningMovie));
		// A 17-second clip with four events, at 4, 8, 12 and 16 seconds, each naming StartPlay on
		// the movie object.
		AnimationClip clip = new AnimationClip();
		clip.name = "Opening";
		clip.length = 17;
		for(int i = 1; i <= 4; i++)
		{
			AnimationEvent step = new AnimationEvent();
			step.time = i * 4;
			step.functionName = "StartPlay";
			clip.AddEvent(step);
		}
		Get<Animation>(movie).AddClip(clip, "Opening");
	}
}
