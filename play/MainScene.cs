// The Main scene (the world map) and the prefabs and resources its scripts instantiate: what
// Main.unity and the map's prefabs would hold. Models are blank placeholders.
using System;
using UnityEngine;

public static partial class Scenes
{
	// The map's ground: above y 1.8, under which BaseManager deletes the instant bases.
	const float MapGround = 2;

	// The bases: cities 0-8, castles 9 and up; each held by a sovereign at the start
	// (1 Empire, 6 Kingdom, 11 Republic, 16 Holy Empire). { x, z, owner, English, Japanese, Traditional, Simplified }
	static readonly object[][] MapBases = {
		new object[] { 2f, 1.5f, 16, "Lindos", "リンドス", "林多斯", "林多斯" },
		new object[] { 8f, 8f, 16, "Knossos", "クノッソス", "克諾索斯", "克诺索斯" },
		new object[] { 6f, 24f, 1, "Troia", "トロイア", "特洛伊", "特洛伊" },
		new object[] { 12f, 28f, 1, "Abydos", "アビドス", "阿拜多斯", "阿拜多斯" },
		new object[] { 24f, 24f, 6, "Freesia", "フリジア", "弗西亞", "弗西亚" },
		new object[] { 28f, 18f, 6, "Gordion", "ゴルディオン", "戈爾迪翁", "戈尔迪翁" },
		new object[] { 22f, 6f, 11, "Elysion", "エリュシオン", "伊莉絲", "伊莉丝" },
		new object[] { 27f, 12f, 11, "Thera", "テラ", "錫拉", "锡拉" },
		new object[] { 15f, 15f, 1, "Sardis", "サルディス", "薩第斯", "萨第斯" },
		new object[] { 3f, 18f, 1, "Ilion", "イリオン", "伊利昂", "伊利昂" },
		new object[] { 9f, 20f, 1, "Lampsakos", "ランプサコス", "蘭薩庫斯", "兰萨库斯" },
		new object[] { 4f, 29f, 1, "Sigeion", "シゲイオン", "西革昂", "西革昂" },
		new object[] { 13f, 22f, 1, "Kyzikos", "キュジコス", "基齊庫斯", "基齐库斯" },
		new object[] { 18f, 20f, 6, "Ankyra", "アンキュラ", "安卡拉", "安卡拉" },
		new object[] { 20f, 28f, 6, "Midaion", "ミダイオン", "米達翁", "米达翁" },
		new object[] { 28f, 28f, 6, "Pessinus", "ペシヌス", "佩西努斯", "佩西努斯" },
		new object[] { 23f, 16f, 6, "Kelainai", "ケライナイ", "凱萊奈", "凯莱奈" },
		new object[] { 18f, 3f, 11, "Delos", "デロス", "提洛", "提洛" },
		new object[] { 27f, 3f, 11, "Naxos", "ナクソス", "納克索斯", "纳克索斯" },
		new object[] { 20f, 11f, 11, "Paros", "パロス", "帕羅斯", "帕罗斯" },
		new object[] { 29f, 8f, 11, "Milos", "ミロス", "米洛斯", "米洛斯" },
		new object[] { 4f, 10f, 16, "Gortyn", "ゴルテュン", "格爾蒂", "格尔蒂" },
		new object[] { 12f, 3f, 16, "Malia", "マリア", "馬利亞", "马利亚" },
		new object[] { 13f, 10f, 16, "Kydonia", "キュドニア", "基多尼亞", "基多尼亚" },
		new object[] { 7f, 14f, 16, "Zakros", "ザクロス", "扎克羅斯", "扎克罗斯" },
	};

	/// <summary>
	/// Registers the world-map builder and the two terrain prefabs. None of the map's own prefabs
	/// are made here; WorldMap makes them fresh on each load.
	/// </summary>
	static partial void RegisterMain()
	{
		Engine.RegisterScene("Main", WorldMap);
		Engine.RegisterResource("Terrain_High", Prefab("Terrain_High", typeof(MeshRenderer)));
		Engine.RegisterResource("Terrain_Low", Prefab("Terrain_Low", typeof(MeshRenderer)));
	}

	// A prefab with a label child (TextMesh, its MeshRenderer, Billboard) and a model child.
	static GameObject Labelled(string name, Type model, params Type[] components)
	{
		GameObject go = Prefab(name, components);
		// Child goes through Obj, so without the flag raised the label and model would be made as
		// scene objects under a prefab parent. The old value is put back in finally, so a nested
		// call or a throw leaves it as it was.
		bool was = Engine.MakingPrefab;
		Engine.MakingPrefab = true;
		try { Label(go); if(model != null) Child(go, "Model", model); }
		finally { Engine.MakingPrefab = was; }
		return go;
	}

	static void Label(GameObject go)
	{
		// The label sits 1 above its parent.
		GameObject text = Child(go, "Text", typeof(TextMesh), typeof(MeshRenderer), typeof(Billboard));
		text.transform.localPosition = new Vector3(0, 1, 0);
		Get<Billboard>(text).NoTextChange = true;
	}

	static void WorldMap()
	{
		// The stub CharacterController lands objects on Engine.GroundY, so the map's ground of 2
		// must be set before anything moves; Battle and Title set it back to 0.
		Engine.GroundY = MapGround;
		GameObject managers = Obj("Managers", typeof(PlayerManager), typeof(FactionDefs), typeof(FactionManager), typeof(UnitDefs),
			typeof(UnitManager), typeof(BaseManager), typeof(FlagManager), typeof(EventManager), typeof(EventScript),
			typeof(BattleManager), typeof(GUIManager), typeof(SoundSystem), typeof(DataManager));
		Get<FactionManager>(managers).factionPrefab = Prefab("Faction", typeof(FactionData));
		// The unit, castle, city, instant-base and battle prefabs are rebuilt by Labelled on every
		// load of the map, each with a text label child; only Battle, given a null model, gets no
		// model child.
		Get<UnitManager>(managers).unitPrefab = Labelled("Unit", typeof(SkinnedMeshRenderer),
			typeof(CharacterController), typeof(Animation), typeof(UnitData), typeof(UnitAlgo));
		BaseManager bases = Get<BaseManager>(managers);
		bases.CastlePrefab = Labelled("Castle", typeof(MeshRenderer), typeof(BaseData));
		bases.CityPrefab = Labelled("City", typeof(MeshRenderer), typeof(BaseData));
		bases.IBPrefab = Labelled("InstantBase", typeof(MeshRenderer), typeof(InstantBaseData), typeof(CharacterController));
		Get<BattleManager>(managers).BattlePrefab = Labelled("Battle", null, typeof(BattleData));
		// The map sets its music on the managers' SoundSystem rather than through the separate
		// object that Sound makes in the other scenes.
		Get<SoundSystem>(managers).bgm = "BGM_Main";

		GUIManager gui = Get<GUIManager>(managers);
		gui.Skin = Art<GUISkin>("MainSkin");
		gui.TopBar = Art<Texture2D>("TopBar");
		gui.Ring = Art<Texture2D>("Ring");
		gui.Fame = Art<Texture2D>("Fame");
		gui.Bad = Art<Texture2D>("Army");
		gui.TimeIcn = Art<Texture2D>("Time");
		gui.BackGround = Get<GUITexture>(Obj("BackGround", typeof(GUITexture)));
		gui.BG = Textures("BG", 10);
		gui.FG = Textures("FG", 30);
		gui.EmpireTip = Art<Texture2D>("EmpireTip");
		gui.KingdomTip = Art<Texture2D>("KingdomTip");
		gui.RepublicTip = Art<Texture2D>("RepublicTip");
		gui.HolyTip = Art<Texture2D>("HolyTip");
		gui.SelfTip = Art<Texture2D>("SelfTip");
		gui.EmpireTip_s = Art<Texture2D>("EmpireTip_s");
		gui.KingdomTip_s = Art<Texture2D>("KingdomTip_s");
		gui.RepublicTip_s = Art<Texture2D>("RepublicTip_s");
		gui.HolyTip_s = Art<Texture2D>("HolyTip_s");
		gui.MyCastleTip = Art<Texture2D>("MyCastleTip");

		// The player, by the first city, facing north; the camera follows it.
		GameObject player = Obj("Player", typeof(PlayerControll), typeof(CharacterController), typeof(UnitData), typeof(Animation));
		player.tag = "Player";
		// The player starts at (2, 2, -1), just south of Lindos at (2, 1.5), the first base row.
		player.transform.position = new Vector3(2, MapGround, -1);
		Label(player);
		Child(player, "Model", typeof(SkinnedMeshRenderer));
		PlayerControll control = Get<PlayerControll>(player);
		control.rotationSpeed = 90;
		control.moveJoystick = Get<Joystick>(Obj("MoveJoystick", typeof(Joystick)));
		control.rotateJoystick = Get<Joystick>(Obj("RotateJoystick", typeof(Joystick)));
		// MainCamera points PosTarget and LookTarget at DefaultPos and DefaultLook, so moving
		// those two under the player makes the camera follow: it eases toward a point 5 up and 5
		// behind the player and looks 1 ahead of it. It starts at (2, 7, -6).
		CameraControll cam = MainCamera(player.transform.position + new Vector3(0, 5, -5));
		cam.DefaultPos.parent = player.transform;
		cam.DefaultPos.localPosition = new Vector3(0, 5, -5);
		cam.DefaultLook.parent = player.transform;
		cam.DefaultLook.localPosition = new Vector3(0, 0, 1);

		// Makes one spawn object per MapBases row, 25 in all, named BaseSpawn0 to BaseSpawn24 and
		// tagged BaseSpawn; the row index becomes the base id.
		for(int i = 0; i < MapBases.Length; i++)
		{
			object[] b = MapBases[i];
			GameObject spawn = Obj("BaseSpawn" + i, typeof(BasePosition));
			spawn.tag = "BaseSpawn";
			// The table entries are boxed, so these unboxing casts need the exact type: x and z
			// are written as float literals and the owner as an int. A plain 2 in an x slot would
			// throw InvalidCastException.
			spawn.transform.position = new Vector3((float)b[0], MapGround, (float)b[1]);
			BasePosition pos = Get<BasePosition>(spawn);
			pos.id = i;
			// Rows 0-8 get ModelType 1 and the rest get 0: Sardis, row 8, is 1 and Ilion, row 9,
			// is 0. Inserting a row before 9 shifts which bases count as cities.
			pos.ModelType = i < 9 ? 1 : 0;
			pos.OwnerID = (int)b[2];
			// Columns 3 to 6 are the English, Japanese, Traditional and Simplified Chinese names,
			// in that order.
			pos.E_BaseName = (string)b[3];
			pos.BaseName = (string)b[4];
			pos.TC_BaseName = (string)b[5];
			pos.SC_BaseName = (string)b[6];
		}
	}
}
