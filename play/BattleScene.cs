// The Battle scene and the prefabs and Resources it loads: soldiers, leaders, knights, Midia, the
// player on foot and on horseback, tents, walls, the castle and its turret, arrows, the eight ults.
// The field runs from x 0 to 20 and z 0 to 20 on ground y 0: friends at z 15-18, enemies at z 2-5.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Built once in RegisterBattle and handed to the managers each time Battle runs, so every load
	/// of the scene reuses these same prefab objects rather than making new ones.
	/// </summary>
	static GameObject battleGroup, castle, turret, red, playerWalk, playerHorse, orderEffect, changeEffect, target;
	/// <summary>
	/// Filled at the end of RegisterBattle; Battle reads both arrays by fixed index.
	/// </summary>
	static Material[] soldierMaterials, flagMaterials;

	/// <summary>
	/// Runs once from Register, before any scene is built; it registers the scene builder and the
	/// named resources and keeps the rest in the static fields for Battle.
	/// </summary>
	static partial void RegisterBattle()
	{
		Engine.RegisterScene("Battle", Battle);
		// The three particle prefabs are shared: each soldier and both player prefabs get the same
		// blood and heal objects, and the soldiers also get the same die object.
		GameObject blood = Prefab("Blood", typeof(ParticleEmitter));
		GameObject heal = Prefab("Heal", typeof(ParticleEmitter));
		GameObject die = Prefab("Die", typeof(ParticleEmitter));
		// Ammo's arguments are speed, fall speed, hit range, lifetime and the canon flag: the
		// plain arrow flies at 4 with no fall, hits within 0.3 and has lifetime 2. This one object
		// is the soldiers' ArrowPrefab, the ArrowShot ult's ammo and the arrowshot_ammo resource.
		GameObject arrow = Ammo("arrowshot_ammo", 4, 0, 0.3f, 2, false);
		Engine.RegisterResource("arrowshot_ammo", arrow);
		// The walls go through the same loop as the tents; each becomes a mesh-only prefab
		// registered under its own name.
		foreach(string tent in new string[] { "EnemyTent", "FriendTent", "EnemyWall", "FriendWall" })
			Engine.RegisterResource(tent, Prefab(tent, typeof(MeshRenderer)));

		// 兵士・武将・ミディア
		string[] soldiers = { "bandit_battle", "mercenary_battle", "lightinfantry_battle", "archer_battle", "infantry_light_battle",
			"archer_light_battle", "infantry_heavy_battle", "archer_heavy_battle", "infantry_royal_battle", "archer_royal_battle",
			"banditleader_battle", "mercenaryleader_battle", "runawayleader_battle", "knight_battle",
			"midia_battle", "midia_battle_normal", "midia_battle_armor", "midia_battle_bunny" };
		// Soldiers, leaders, the knight and each Midia outfit all get the same component set, the
		// same effect and arrow prefabs, walk speed 1 and search range 30; only the resource name
		// differs.
		foreach(string name in soldiers)
		{
			GameObject s = Prefab(name, typeof(CharacterController), typeof(Animation), typeof(SoldierData), typeof(SoldierAlgo));
			SoldierAlgo algo = Get<SoldierAlgo>(s);
			algo.BloodPrefab = blood;
			algo.HealPrefab = heal;
			algo.DiePrefab = die;
			algo.ArrowPrefab = arrow;
			algo.walkSpeed = 1;
			algo.serchrange = 30;
			// AttackPos sits 0.3 forward of the soldier's origin, the same offset the player
			// prefabs use.
			Get<SoldierData>(s).AttackPos = PrefabChild(s, "AttackPos", new Vector3(0, 0, 0.3f)).transform;
			PrefabChild(s, "Body", Vector3.zero, typeof(SkinnedMeshRenderer));
			// The name label floats 0.5 above the origin and, unlike the players' label, has a
			// Billboard.
			PrefabChild(s, "Name", new Vector3(0, 0.5f, 0), typeof(TextMesh), typeof(MeshRenderer), typeof(Billboard));
			Engine.RegisterResource(name, s);
		}

		// 城と城のタレット（必殺技の「センチネル」も同じタレット）
		castle = Prefab("castle", typeof(CharacterController), typeof(MeshRenderer), typeof(Animation), typeof(SoldierData), typeof(SoldierAlgo));
		// The castle reuses the soldier component set and the heal prefab but gets no blood, die
		// or arrow prefab and no walk speed or search range, so those SoldierAlgo fields keep
		// their defaults.
		Get<SoldierAlgo>(castle).HealPrefab = heal;
		// The castle's AttackPos is at its origin, and its label sits 1 up, higher than a
		// soldier's 0.5.
		Get<SoldierData>(castle).AttackPos = PrefabChild(castle, "AttackPos", Vector3.zero).transform;
		PrefabChild(castle, "Name", new Vector3(0, 1, 0), typeof(TextMesh), typeof(MeshRenderer), typeof(Billboard));
		// One turret prefab serves both the castle side, through turretPrefab in Battle, and the
		// resource named turret.
		turret = Prefab("turret", typeof(CharacterController), typeof(TurretAlgo));
		Get<TurretAlgo>(turret).LifeTime = 20;
		Engine.RegisterResource("turret", turret);
		// These prefabs are not registered as resources; they reach the scene only through the
		// fields Battle sets on PlayerBattleManager, BattleGUI and BattleEventScript.
		battleGroup = Prefab("BattleGroup", typeof(PlayerBattleGroup));
		red = Prefab("Red", typeof(MeshRenderer));
		target = Prefab("Target");
		orderEffect = Prefab("OrderEffect", typeof(ParticleEmitter));
		changeEffect = Prefab("ChangeEffect", typeof(ParticleEmitter));

		// プレイヤー（徒歩・騎乗）
		playerWalk = BattlePlayer("PlayerWalk", false, blood, heal);
		// The walking and mounted prefabs differ in OnHorse, in walk speed (1.5 on foot, 2
		// mounted) and in the Sword child, which only the walking one gets.
		playerHorse = BattlePlayer("PlayerHorse", true, blood, heal);

		// 必殺技
		Engine.RegisterResource("ArrowRain", Ult<BattleRain>("ArrowRain", Ammo("rain_ammo", 0, 6, 0.5f, 2, false), 0.1f, 3, 3, 0.5f));
		// The fire ults take the same argument list, but Ult never passes center to BattleFire, so
		// the 0 here has no effect.
		Engine.RegisterResource("ArrowShot", Ult<BattleFire>("ArrowShot", arrow, 0.1f, 1, 0.15f, 0));
		Engine.RegisterResource("ChargeShot", Ult<BattleFire>("ChargeShot", Ammo("charge_ammo", 3, 0, 0.4f, 2, true), 0.3f, 1, 0.15f, 0));
		// Mine's ammo neither moves nor falls and has lifetime 10, five times that of the other
		// ammo, and it rains from height 0.
		Engine.RegisterResource("Mine", Ult<BattleRain>("Mine", Ammo("mine_ammo", 0, 0, 0.4f, 10, true), 0.5f, 3, 0, 1));
		Engine.RegisterResource("Canon", Ult<BattleRain>("Canon", Ammo("canon_ammo", 0, 6, 0.6f, 2, true), 0.3f, 4, 3, 1));
		// The self effects take no ammo and no numbers; Ult sets only their destroytime.
		Engine.RegisterResource("HealWind", Ult<SelfEffect>("HealWind", null, 0, 0, 0, 0));
		Engine.RegisterResource("Guard", Ult<SelfEffect>("Guard", null, 0, 0, 0, 0));

		// Each Art call makes a fresh named object, so these arrays are made once here and shared
		// by every later Battle load.
		soldierMaterials = new Material[] { Art<Material>("mercenary"), Art<Material>("empire"), Art<Material>("kingdom"), Art<Material>("republic"), Art<Material>("holy") };
		flagMaterials = new Material[] { Art<Material>("flag_empire"), Art<Material>("flag_kingdom"), Art<Material>("flag_republic"), Art<Material>("flag_holy") };
	}

	/// <summary>
	/// Builds the child through Prefab, so it is kept out of the scene like its parent, then hangs
	/// it under parent at the given local offset.
	/// </summary>
	static GameObject PrefabChild(GameObject parent, string name, Vector3 local, params Type[] components)
	{
		GameObject go = Prefab(name, components);
		go.transform.parent = parent.transform;
		go.transform.localPosition = local;
		return go;
	}

	/// <summary>
	/// The argument order is speed, fall, range, life, canon, which is easy to misread at the call
	/// sites; of these, only mine_ammo has a life other than 2.
	/// </summary>
	static GameObject Ammo(string name, float speed, float fall, float range, float life, bool canon)
	{
		GameObject go = Prefab(name, typeof(MeshRenderer), typeof(AmmoAlgo));
		AmmoAlgo ammo = Get<AmmoAlgo>(go);
		ammo.Speed = speed;
		ammo.FallSpeed = fall;
		ammo.HitRange = range;
		ammo.LifeTime = life;
		ammo.isCanon = canon;
		return go;
	}

	/// <summary>
	/// Adds T to a new particle prefab, then looks up each of the three ult types and fills
	/// whichever the prefab has. The constraint lets any MonoBehaviour through, and a T that is
	/// none of the three gets no settings. Every filled ult gets destroytime 3.
	/// </summary>
	static GameObject Ult<T>(string name, GameObject ammo, float rate, float range, float height, float center) where T : MonoBehaviour
	{
		GameObject go = Prefab(name, typeof(ParticleEmitter), typeof(T));
		BattleRain rain = go.GetComponent<BattleRain>();
		BattleFire fire = go.GetComponent<BattleFire>();
		SelfEffect self = go.GetComponent<SelfEffect>();
		if(rain != null) { rain.Ammo = ammo; rain.Rate = rate; rain.Range = range; rain.Height = height; rain.Center = center; rain.destroytime = 3; }
		if(fire != null) { fire.Ammo = ammo; fire.Rate = rate; fire.Range = range; fire.Height = height; fire.destroytime = 3; }
		if(self != null) self.destroytime = 3;
		return go;
	}

	/// <summary>
	/// Builds one player prefab: control fields, camera anchors, effect anchors and the
	/// SoldierData, all as children at fixed local offsets.
	/// </summary>
	static GameObject BattlePlayer(string name, bool horse, GameObject blood, GameObject heal)
	{
		GameObject p = Prefab(name, typeof(CharacterController), typeof(Animation), typeof(SoldierData), typeof(PlayerControll_Battle));
		p.tag = "Player";
		PlayerControll_Battle control = Get<PlayerControll_Battle>(p);
		control.BloodPrefab = blood;
		control.HealPrefab = heal;
		control.OnHorse = horse;
		// On horseback the speed is 2 and on foot 1.5; both turn at 90.
		control.walkSpeed = horse ? 2 : 1.5f;
		control.rotationSpeed = 90;
		// The camera anchors hang off the player. The default view sits 1.5 up and 2.5 behind and
		// looks at a point 1 ahead; the attack view sits 1 right and 1.5 behind; the charge view
		// pulls back to 3.5.
		control.DefaultCamPos = PrefabChild(p, "DefaultCamPos", new Vector3(0, 1.5f, -2.5f)).transform;
		control.DefaultCamTgt = PrefabChild(p, "DefaultCamTgt", new Vector3(0, 0.5f, 1)).transform;
		control.AttackCamPos = PrefabChild(p, "AttackCamPos", new Vector3(1, 1, -1.5f)).transform;
		control.ChargeCamPos = PrefabChild(p, "ChargeCamPos", new Vector3(0, 1, -3.5f)).transform;
		control.EffectTarget = PrefabChild(p, "EffectTarget", new Vector3(0, 0.3f, 0.3f)).transform;
		// ChargeEffect is a separate prefab, not a child, unlike ChargeBolt below, which is built
		// under the player.
		control.ChargeEffectPrefab = Prefab("ChargeEffect", typeof(ParticleEmitter));
		control.ChargeBoltPrefab = PrefabChild(p, "ChargeBolt", Vector3.zero, typeof(ParticleEmitter));
		// The five charge positions fan out 0.5 up: one centred 0.4 ahead, two at ±0.3, and two
		// wider at ±0.5 set back to 0.3 ahead. These fields get the GameObjects, not their
		// transforms.
		control.ChargedPos1 = PrefabChild(p, "ChargedPos1", new Vector3(0, 0.5f, 0.4f));
		control.ChargedPos2 = PrefabChild(p, "ChargedPos2", new Vector3(-0.3f, 0.5f, 0.4f));
		control.ChargedPos3 = PrefabChild(p, "ChargedPos3", new Vector3(0.3f, 0.5f, 0.4f));
		control.ChargedPos4 = PrefabChild(p, "ChargedPos4", new Vector3(-0.5f, 0.5f, 0.3f));
		control.ChargedPos5 = PrefabChild(p, "ChargedPos5", new Vector3(0.5f, 0.5f, 0.3f));
		SoldierData data = Get<SoldierData>(p);
		data.AttackPos = PrefabChild(p, "AttackPos", new Vector3(0, 0, 0.3f)).transform;
		// ChargeRange is set only on the players' data, not on the soldiers'.
		data.ChargeRange = 0.5f;
		PrefabChild(p, "Body", Vector3.zero, typeof(SkinnedMeshRenderer));
		PrefabChild(p, "Name", new Vector3(0, 0.5f, 0), typeof(TextMesh), typeof(MeshRenderer));
		if(!horse) PrefabChild(p, "Sword", Vector3.zero, typeof(MeleeWeaponTrail));
		return p;
	}

	/// <summary>
	/// Builds the Battle scene each time it loads: one Managers object holding every manager, the
	/// spawn points, the GUI art, the event-script targets, the walking player and the camera.
	/// </summary>
	static void Battle()
	{
		// The stub CharacterController grounds objects at Engine.GroundY, which the world map sets
		// to 2, so the battle must reset it to this field's ground at 0.
		Engine.GroundY = 0;
		// All eight managers share one GameObject, so Get on managers finds each of them; they are
		// added in this order.
		GameObject managers = Obj("Managers", typeof(PlayerManager), typeof(SoldierDefs), typeof(UnitDefs), typeof(FlagManager),
			typeof(PlayerBattleManager), typeof(BattleGUI), typeof(BattleEventManager), typeof(BattleEventScript));
		Get<PlayerManager>(managers).isBattle = true;

		PlayerBattleManager battle = Get<PlayerBattleManager>(managers);
		battle.FriendSpawn = Obj("FriendSpawn").transform;
		// Both spawns sit on the centre line x 10: friends at z 17, inside their 15-18 band, and
		// enemies at z 3, inside 2-5.
		battle.FriendSpawn.position = new Vector3(10, 0, 17);
		battle.EnemySpawn = Obj("EnemySpawn").transform;
		battle.EnemySpawn.position = new Vector3(10, 0, 3);
		battle.LJoyStick = Get<Joystick>(Obj("LJoyStick", typeof(GUITexture), typeof(Joystick)));
		battle.RJoyStick = Get<Joystick>(Obj("RJoyStick", typeof(GUITexture), typeof(Joystick)));
		battle.battlegroupPrefab = battleGroup;
		battle.turretPrefab = turret;
		battle.castlePrefab = castle;
		battle.dropHeight = 0;
		battle.Red = red;
		battle.hittext = Get<GUIText>(Obj("HitText", typeof(GUIText)));
		battle.debugtext = Get<GUIText>(Obj("DebugText", typeof(GUIText)));
		// The order of these reads must match RegisterBattle. There is no mercenary flag, so a
		// nation's flag index is one less than its soldier index: empire is soldierMaterials[1]
		// but flagMaterials[0].
		battle.m_mercenary = soldierMaterials[0];
		battle.m_empire = soldierMaterials[1];
		battle.m_kingdom = soldierMaterials[2];
		battle.m_republic = soldierMaterials[3];
		battle.m_holy = soldierMaterials[4];
		battle.f_empire = flagMaterials[0];
		battle.f_kingdom = flagMaterials[1];
		battle.f_republic = flagMaterials[2];
		battle.f_holy = flagMaterials[3];

		BattleGUI gui = Get<BattleGUI>(managers);
		gui.Skin = Art<GUISkin>("BattleSkin");
		gui.PlayerHorse = playerHorse;
		gui.PlayerWalk = playerWalk;
		gui.OrderPrefab = orderEffect;
		gui.ChangePrefab = changeEffect;
		gui.TopBar = Art<Texture2D>("TopBar");
		gui.HpBack = Art<Texture2D>("HpBack");
		gui.HpBar = Art<Texture2D>("HpBar");
		gui.HpBarRed = Art<Texture2D>("HpBarRed");
		gui.HpBarBlue = Art<Texture2D>("HpBarBlue");
		gui.Ring = Art<Texture2D>("Ring");
		gui.Fame = Art<Texture2D>("Fame");
		gui.Bad = Art<Texture2D>("Bad");
		gui.Score = Art<Texture2D>("Score");
		gui.ScoreShine = Art<Texture2D>("ScoreShine");
		// Textures names the ten digit images num0 to num9, and snum0 to snum9 for the second set.
		gui.num = Textures("num", 10);
		gui.snum = Textures("snum", 10);
		gui.BackGround = Get<GUITexture>(Obj("BackGround", typeof(GUITexture)));
		// The background starts hidden.
		gui.BackGround.enabled = false;
		// BattleBG0-9 and FG0-29 are the battle's background set; the Title and world-map scenes
		// build BG0-9 instead.
		gui.BG = Textures("BattleBG", 10);
		gui.FG = Textures("FG", 30);
		gui.MiniMap = Art<Texture2D>("MiniMap");
		gui.PlayerTip = Art<Texture2D>("PlayerTip");
		gui.RedTip = Art<Texture2D>("RedTip");
		gui.BlueTip = Art<Texture2D>("BlueTip");
		gui.EmpireTip = Art<Texture2D>("EmpireTip");
		gui.KingdomTip = Art<Texture2D>("KingdomTip");
		gui.RepublicTip = Art<Texture2D>("RepublicTip");
		gui.HolyTip = Art<Texture2D>("HolyTip");
		gui.SelfTip = Art<Texture2D>("SelfTip");

		BattleEventScript script = Get<BattleEventScript>(managers);
		script.Target = target;
		script.LookTarget = Obj("AllyLook").transform;
		// The ally look point is at z 19, behind the friend line; the ally position is 2 up at z
		// 14, just in front of it.
		script.LookTarget.position = new Vector3(10, 0, 19);
		script.PosTarget = Obj("AllyPos").transform;
		script.PosTarget.position = new Vector3(10, 2, 14);

		// The player starts as the walking prefab at z 16 among the friends, turned 180 degrees
		// about y so it faces -z toward the enemy side. The horse prefab goes only to BattleGUI.
		GameObject player = (GameObject)UnityEngine.Object.Instantiate(playerWalk, new Vector3(10, 0, 16), Quaternion.Euler(0, 180, 0));
		player.name = "BattlePlayer_Walk";
		// The camera starts where the player's DefaultCamPos anchor lands: the local (0, 1.5,
		// -2.5) turned 180 degrees becomes +2.5 in z, so it sits at z 16 + 2.5 = 18.5 and height
		// 1.5.
		MainCamera(new Vector3(10, 1.5f, 18.5f));
		Sound("BGM_Battle");
		Obj("Field", typeof(MeshRenderer));
	}
}
