/*
 * Drives the Battle scene through the Game and Engine harness, after writing the PlayerPrefs keys
 * the scene reads at load. Each test then checks soldiers, tutorials, orders, damage numbers and
 * the result keys written on the way back to Main. Setup seeds a field battle of unit 0 against
 * unit 2. Each test changes keys between Setup and Engine.Load so the scene sees them. Battle,
 * Player and Data read PlayerBattleManager's static arrays, so they only mean something after a
 * load. StandBefore and TimeToHit place the player and time a strike by stepping frames.
 */
using UnityEngine;
using Xunit;

// The Battle scene as the program builds it, set up by the keys BattleManager writes before it loads
// "Battle" (i_Battle*, the units, bases and instant bases, the player's data, the flags).
public class BattleTests
{
	/// <summary>
	/// Writes the four per-unit keys under the "i_unitdata" + id prefix; any unit placed in a
	/// battle slot needs these before the scene loads.
	/// </summary>
	static void Unit(int id, int rank, int faction, string name, int army)
	{
		PlayerPrefs.SetInt("i_unitdata" + id + "_UnitRank", rank);
		PlayerPrefs.SetInt("i_unitdata" + id + "_UnitFaction", faction);
		PlayerPrefs.SetString("i_unitdata" + id + "_UnitName", name);
		PlayerPrefs.SetInt("i_unitdata" + id + "_Army", army);
	}

	/// <summary>
	/// Same pattern for a base under the "i_basedata" + id prefix, used by the siege and
	/// end-of-battle tests.
	/// </summary>
	static void Base(int id, int owner, string name, int army)
	{
		PlayerPrefs.SetInt("i_basedata" + id + "_BaseOwner", owner);
		PlayerPrefs.SetString("i_basedata" + id + "_BaseName", name);
		PlayerPrefs.SetInt("i_basedata" + id + "_Army", army);
	}

	// The player (unit 0, a mercenary with 4 soldiers) against the enemies given; the tutorials done.
	static void Setup(int type, int enemy0, int enemy1)
	{
		// Game.Start runs before any key is written, so every key set here and by the test after
		// Setup lands after it.
		Game.Start();
		PlayerPrefs.SetInt("battlesize", 10);
		PlayerPrefs.SetInt("i_StartMain", 2);
		PlayerPrefs.SetInt("i_playerdata_language", 1);
		PlayerPrefs.SetInt("i_playerdata_quest", -1);
		// Marks these tutorial flags as seen so none interrupts; a test that wants one of those
		// tutorials sets its flag back to 0 after Setup.
		foreach(int f in new int[] { 1, 2, 3, 17, 22 }) PlayerPrefs.SetInt("i_flag" + f, 1);
		// All five friend and enemy slots start at -1, the empty value used here, and then only
		// the given slots are filled; passing -1 for enemy1 leaves that slot empty.
		for(int i = 0; i < 5; i++) { PlayerPrefs.SetInt("i_BattleFriend" + i, -1); PlayerPrefs.SetInt("i_BattleEnemy" + i, -1); }
		PlayerPrefs.SetInt("i_BattleFriend0", 0);
		PlayerPrefs.SetInt("i_BattleEnemy0", enemy0);
		PlayerPrefs.SetInt("i_BattleEnemy1", enemy1);
		PlayerPrefs.SetInt("i_BattleType", type);
		// Unit 0 brings an army of 4 and unit 2 an army of 5, which are the 4 friends and 5
		// enemies counted in the first test.
		Unit(0, 2, 0, "Alto", 4);
		Unit(2, 4, 1, "Ilos", 5);
	}

	/// <summary>
	/// Shorthands over PlayerBattleManager's static arrays, indexed by soldier id, where 0 is the
	/// player.
	/// </summary>
	static PlayerBattleManager Battle() { return Game.Managers<PlayerBattleManager>(); }
	static Transform Player() { return PlayerBattleManager.soldier[0].transform; }
	static SoldierData Data(int id) { return PlayerBattleManager.soldierdata[id]; }

	// Puts the player just behind the soldier, facing it, as walking up to it would.
	static void StandBefore(int id)
	{
		// The player sits 0.3 further along +z, and a yaw of 180 degrees turns its forward axis to
		// -z, straight at the soldier, so holding s strikes it.
		Player().position = PlayerBattleManager.soldier[id].transform.position + new Vector3(0, 0, 0.3f);
		Player().rotation = Quaternion.Euler(0, 180, 0);
	}

	static int Count<T>() where T : Component
	{
		int n = 0;
		// Scans every object Engine.Objects returns and counts those carrying T; the result is 0
		// when none do.
		foreach(GameObject go in Engine.Objects()) if(go.GetComponent(typeof(T)) != null) n++;
		return n;
	}

	/// <summary>
	/// Field battle, type 0, with attack 900 so a few seconds of striking fell the enemy leader;
	/// then checks movement, the kill and what is written back for Main.
	/// </summary>
	[Fact]
	public void FieldBattleIsWonByFellingTheEnemyLeader()
	{
		Setup(0, 2, -1);
		PlayerPrefs.SetInt("i_playerdata_attack", 900);
		Engine.Load("Battle");
		Assert.Contains("box: 5", Game.Do("wait 0.5"));
		Assert.Equal(4, Battle().friendsum);
		Assert.Contains("Ilos at", Host.Look());
		// Tallies filled soldier slots by side, skipping null entries.
		int friends = 0, enemies = 0;
		for(int i = 0; i < PlayerBattleManager.soldier.Length; i++)
			if(PlayerBattleManager.soldier[i] != null) { if(Data(i).GetIsFriend()) friends++; else enemies++; }
		Assert.Equal(4, friends);
		Assert.Equal(5, enemies);

		Game.Do("hold w 1");
		Assert.True(Player().position.z < 15);
		Game.Do("hold d 1");
		Assert.InRange(Player().localEulerAngles.y, 260, 280);

		// The manager is kept before the scene changes, so its friend and enemy lists can be
		// compared with the keys after the return to Main.
		PlayerBattleManager battle = Battle();
		StandBefore(2);
		Game.Do("hold s 4");
		Assert.Equal(0, Data(2).GetHP());
		Game.Do("wait 9");
		Assert.Equal("Main", Engine.SceneName);
		Assert.Equal(1, PlayerPrefs.GetInt("i_result"));
		Assert.True(PlayerPrefs.GetInt("i_kill") >= 1);
		Assert.True(PlayerPrefs.GetInt("i_hit") > 0);
		// i_point must equal hits plus 50 per kill, friendly kills included; for example, 30 hits
		// and 1 kill give 30 + 50 * 1 = 80.
		Assert.Equal(PlayerPrefs.GetInt("i_point"), PlayerPrefs.GetInt("i_hit") + 50 * (PlayerPrefs.GetInt("i_kill") + PlayerPrefs.GetInt("i_friendkill")));
		// The armies left at the end are written back: enemy 0 to unit 2, friend 0 to unit 0.
		Assert.Equal(battle.enemy[0].GetArmy(), PlayerPrefs.GetInt("i_unitdata2_Army"));
		Assert.Equal(battle.friend[0].GetArmy(), PlayerPrefs.GetInt("i_unitdata0_Army"));
	}

	[Fact]
	public void EasingTheStickBackFromARunLetsThePlayerHeal()
	{
		Setup(0, 2, -1);
		Engine.Load("Battle");
		Game.Do("wait 0.5");
		PlayerControll_Battle control = (PlayerControll_Battle)Player().GetComponent(typeof(PlayerControll_Battle));
		// Half HP leaves room to heal; the full push puts the player into a run before the stick
		// is eased to half, and HP must then rise within 5 seconds.
		Data(0).SetHP(Data(0).GetMaxHP() / 2);
		control.moveJoystick.position = new Vector2(0, 1);
		Game.Do("wait 0.2");
		control.moveJoystick.position = new Vector2(0, 0.5f);
		int hp = Data(0).GetHP();
		Game.Do("wait 5");
		Assert.True(Data(0).GetHP() > hp);
	}

	// 難しいほど兵の体力の上限は上がり、兵はその上限まで満ちて出てくる
	[Fact]
	public void SoldiersOfAHarderLevelStartWithTheirWholeHP()
	{
		Setup(0, 2, -1);
		PlayerPrefs.SetInt("difficulty", 2);
		Engine.Load("Battle");
		Game.Do("wait 0.5");
		// Starts at 3, so slots 0 to 2 are not checked, and skips empty slots.
		for(int i = 3; i < 10; i++)
			if(PlayerBattleManager.soldier[i] != null) Assert.Equal(Data(i).GetMaxHP(), Data(i).GetHP());
	}

	[Fact]
	public void AttackSiegeShowsItsTutorialAndTakingTheCastleWritesTheBaseArmy()
	{
		// Siege type 1 with no unit in enemy slot 0 and base 10, written below, in enemy slot 1.
		// Flag 17 is cleared to bring its tutorial, and attack 20000 with HP 900 let the castle
		// fall during a 3 second strike.
		Setup(1, -1, 10);
		PlayerPrefs.SetInt("i_flag17", 0);
		PlayerPrefs.SetInt("i_playerdata_attack", 20000);
		PlayerPrefs.SetInt("i_playerdata_hp", 900);
		Base(10, 2, "Troia", 6);
		Engine.Load("Battle");
		Assert.Contains("first battle at a castle", Game.Do("wait 0.5"));
		Assert.Equal(1, Count<TurretAlgo>());
		Assert.NotNull(GameObject.Find("EnemyWall(Clone)"));
		Assert.NotNull(GameObject.Find("FriendTent(Clone)"));
		Assert.Contains("Troia at (10.0, 1.0, 3.0)", Host.Look());
		// Four NextBtn clicks page through the tutorial, after which flag 17 must be 1 and the
		// stop button on screen.
		Game.Do("click NextBtn", "click NextBtn", "click NextBtn", "click NextBtn");
		Assert.Equal(1, PlayerPrefs.GetInt("i_flag17"));
		Assert.Contains("button stopbtn", Host.Screen());

		PlayerBattleManager battle = Battle();
		// In this siege soldier 2 is the castle, which is checked by isCastle before it is
		// attacked.
		int castle = 2;
		Assert.True(PlayerBattleManager.soldieralgo[castle].isCastle);
		StandBefore(castle);
		Game.Do("hold s 3", "wait 10");
		Assert.Equal("Main", Engine.SceneName);
		// Result 3 is the attack-siege win, matching the won table in CheckEnd's test, and enemy
		// 1's army goes back to base 10.
		Assert.Equal(3, PlayerPrefs.GetInt("i_result"));
		Assert.Equal(battle.enemy[1].GetArmy(), PlayerPrefs.GetInt("i_basedata10_Army"));
	}

	[Fact]
	public void InstantBaseRaidFightsTheBanditsAndWritesTheirArmy()
	{
		// Type 3 with enemy slot 0 set to 3, the same number as the i_IBdata3_Army key, whose army
		// of 3 is the enemysum expected.
		Setup(3, 3, -1);
		PlayerPrefs.SetInt("i_BattleIBID", (int)IBType.Bandit);
		PlayerPrefs.SetInt("i_IBdata3_Army", 3);
		PlayerPrefs.SetInt("i_playerdata_attack", 900);
		Engine.Load("Battle");
		Game.Do("wait 0.5");
		Assert.Contains("Bandit at", Host.Look());
		Assert.Equal(3, Battle().enemysum);
		Assert.NotNull(GameObject.Find("EnemyTent(Clone)"));
		// Every enemy soldier must carry the fixed name asserted, not a unit's name.
		for(int i = 3; i < 10; i++)
			if(PlayerBattleManager.soldier[i] != null && !Data(i).GetIsFriend()) Assert.Equal("盗賊", Data(i).GetSoldierName());

		PlayerBattleManager battle = Battle();
		StandBefore(2);
		Game.Do("hold s 4", "wait 9");
		Assert.Equal(1, PlayerPrefs.GetInt("i_result"));
		// The army left is written back to the instant base's key, not to a unit.
		Assert.Equal(battle.enemy[0].GetArmy(), PlayerPrefs.GetInt("i_IBdata3_Army"));
		Assert.Equal("Main", Engine.SceneName);
	}

	[Fact]
	public void OrdersCycleTheHorseChargesAndPauseStopsTheBattle()
	{
		Setup(0, 2, -1);
		// ReadyForWar progress is set here, as in every test that clicks HorseOnBtn.
		PlayerPrefs.SetInt("i_playerdata_progress", (int)ProgressType.ReadyForWar);
		Engine.Load("Battle");
		Game.Do("wait 0.5");
		// Each click of OrderOnBtn moves to the next order: Gather sets soldier 1 to Guard, Hold
		// sets the friend group to Wait, and Attack sets soldier 1 to Attack.
		Assert.Contains("to Gather", Game.Do("click OrderOnBtn"));
		Assert.Equal(BattleAlgoType.Guard, Data(1).GetAlgo());
		Assert.Contains("to Hold", Game.Do("click OrderOnBtn"));
		Assert.Equal(BattleAlgoType.Wait, Battle().friend[0].GetGroupAlgo());
		Assert.Contains("to Attack", Game.Do("click OrderOnBtn"));
		Assert.Equal(BattleAlgoType.Attack, Data(1).GetAlgo());

		Game.Do("click HorseOnBtn");
		// After mounting, soldier 0 must still be the Player-tagged object, and the walking player
		// object must be gone.
		PlayerControll_Battle horse = (PlayerControll_Battle)PlayerBattleManager.soldier[0].GetComponent(typeof(PlayerControll_Battle));
		Assert.True(horse.OnHorse);
		Assert.Equal(PlayerBattleManager.soldier[0], GameObject.FindGameObjectWithTag("Player"));
		Assert.Null(GameObject.Find("BattlePlayer_Walk"));
		// Holding w through 3.5 seconds of steps must start a charge, and half a second after
		// release the charge must be over.
		Input.Hold("w");
		Engine.Run(3.5f);
		Assert.True(horse.currentCharge);
		Input.Release("w");
		Game.Do("wait 0.5");
		Assert.False(horse.currentCharge);

		// The stop button shows the pause image; the leader must not move during a second of
		// pause, and a second click must hide the image and restore timeScale 1.
		Assert.Contains("image: BattleBG3", Game.Do("click stopbtn"));
		Vector3 leader = PlayerBattleManager.soldier[2].transform.position;
		Assert.Contains("button OrderOffBtn", Game.Do("wait 1"));
		Assert.Equal(leader, PlayerBattleManager.soldier[2].transform.position);
		Assert.DoesNotContain("BattleBG3", Game.Do("click stopbtn"));
		Assert.Equal(1, Time.timeScale);

		// 突撃に入ったその時に固い敵にはじき返されても（まだエフェクトが無い）、突撃の解除はエラーにならない
		Data(2).SetDef(50000);
		// The log is cleared so that only exceptions from this part can fail the final check.
		Debug.log.Clear();
		Input.Hold("w");
		// Each step puts the enemy leader at the player's attack point, so contact comes on the
		// frame the charge begins; the loop ends on that frame or after 150 steps.
		for(int f = 0; f < 150 && !horse.currentCharge; f++)
		{
			PlayerBattleManager.soldier[2].transform.position = Data(0).AttackPos.position;
			Engine.Step();
		}
		// The position on that frame is kept; half a second later, with w still held, the player
		// must not have moved.
		Vector3 knocked = Player().position;
		Game.Do("wait 0.5");
		Input.Release("w");
		Assert.Equal(knocked, Player().position);
		Assert.DoesNotContain(Debug.log, l => l.Contains("Exception"));
	}

	// 構えてから攻撃が当たるまで: 徒歩は1.2秒、騎乗は攻撃の動きの長さ（1秒）。構え始めた時刻の端数によらない。
	[Fact]
	public void TheAttackLandsWhenItsSwingEndsOnFootAndOnHorse()
	{
		Setup(0, 2, -1);
		PlayerPrefs.SetInt("i_playerdata_progress", (int)ProgressType.ReadyForWar);
		Engine.Load("Battle");
		Game.Do("wait 0.5");
		StandBefore(2);
		// Each window leaves 0.15 seconds over the swing time for the frame steps between press
		// and hit.
		Assert.InRange(TimeToHit(), 1.2f, 1.35f);
		Game.Do("wait 0.2", "click HorseOnBtn", "wait 0.2");
		StandBefore(2);
		Assert.InRange(TimeToHit(), 1.0f, 1.15f);
	}

	// 時刻の端数が半ばの時に攻撃を構え始め、プレイヤーの一撃が当たるまでの秒数
	static float TimeToHit()
	{
		while(Time.time % 1 < 0.5f || Time.time % 1 > 0.55f) Engine.Step();
		// The hit counter is read before the key goes down, so the first change after it is this
		// strike.
		int hit = Battle().hit;
		float start = Time.time;
		Input.Hold("s");
		while(Battle().hit == hit && Time.time < start + 3) Engine.Step();
		Input.Release("s");
		// If no hit lands within 3 seconds the loop stops at start + 3, and about 3 is returned,
		// outside both windows.
		return Time.time - start;
	}

	// Each ult's button makes that ult's prefab, which does its effect.
	[Theory]
	[InlineData(1, "ArrowRain")]
	[InlineData(2, "ArrowShot")]
	[InlineData(3, "ChargeShot")]
	[InlineData(4, "Mine")]
	[InlineData(5, "Canon")]
	[InlineData(6, "HealWind")]
	[InlineData(7, "Guard")]
	[InlineData(8, "turret")]
	public void EachUltDoesItsEffectThroughItsPrefabAndUsesOne(int ult, string prefab)
	{
		// Two ults are carried so one remains after the button, and HP is set to 50 so the healing
		// ults have something to restore.
		Setup(0, 2, -1);
		PlayerPrefs.SetInt("i_playerdata_ult", ult);
		PlayerPrefs.SetInt("i_playerdata_ultnum", 2);
		Engine.Load("Battle");
		Game.Do("wait 0.5");
		Data(0).SetHP(50);
		Game.Do("click 3");
		Assert.NotNull(GameObject.Find(prefab + "(Clone)"));
		Assert.Equal(1, Game.Managers<PlayerManager>().GetUltNum());
		Game.Do("wait 2");
		// Ults 1 to 5 must leave at least one AmmoAlgo after 2 seconds, 6 and 7 must bring HP from
		// 50 back to the maximum, and 8 is checked only by its prefab.
		if(ult <= 5) Assert.True(Count<AmmoAlgo>() > 0);
		if(ult == 6 || ult == 7) Assert.Equal(Data(0).GetMaxHP(), Data(0).GetHP());
	}

	[Fact]
	public void WalkingBackPastTheTentsAsksAndRetreatingLosesTheBattle()
	{
		Setup(0, 2, -1);
		Engine.Load("Battle");
		// Walking left and then forward past the tents brings the retreat prompt. No dismisses it;
		// after walking away and back the prompt returns, and Yes ends with result 2, the field
		// loss CheckEnd also expects.
		Game.Do("wait 0.5", "hold a 2");
		Assert.Contains("Retreat from battle?", Game.Do("hold w 3"));
		Assert.DoesNotContain("Retreat", Game.Do("click No", "wait 0.5"));
		Game.Do("hold d 2", "hold w 1", "hold a 2");
		Assert.Contains("Retreat from battle?", Game.Do("hold w 2"));
		Game.Do("click Yes", "wait 5.5");
		Assert.Equal(2, PlayerPrefs.GetInt("i_result"));
		Assert.Equal("Main", Engine.SceneName);
	}

	[Fact]
	public void TheBattleTutorialsStartAtTheirFlags()
	{
		Setup(0, 2, -1);
		// Flag 0 at 8 starts the pre-battle tutorial, and 12 clicks move it to 9. Flags 1, 2 and
		// 22 are cleared so the special attack, attacked and hurt tutorials follow in one battle.
		PlayerPrefs.SetInt("i_flag0", 8);
		PlayerPrefs.SetInt("i_flag1", 0);
		PlayerPrefs.SetInt("i_flag2", 0);
		PlayerPrefs.SetInt("i_flag22", 0);
		PlayerPrefs.SetInt("i_playerdata_ult", 1);
		PlayerPrefs.SetInt("i_playerdata_ultnum", 1);
		Engine.Load("Battle");
		Assert.Contains("almost time for battle", Game.Do("wait 0.5"));
		// Soldier 1 stays at Wait while the tutorial is up.
		Assert.Equal(BattleAlgoType.Wait, Data(1).GetAlgo());
		for(int i = 0; i < 12; i++) Game.Do("click NextBtn");
		Assert.Equal(9, PlayerPrefs.GetInt("i_flag0"));
		Assert.Contains("【Special Attacks】", Host.Screen());
		Game.Do("click NextBtn", "click NextBtn", "click NextBtn", "click NextBtn");
		Assert.Equal(1, PlayerPrefs.GetInt("i_flag22"));

		StandBefore(2);
		Assert.Contains("we are being attacked", Game.Do("wait 0.2"));
		Game.Do("click NextBtn", "click NextBtn", "click NextBtn", "click NextBtn", "click NextBtn");
		Assert.Equal(1, PlayerPrefs.GetInt("i_flag1"));
		// The drop to 80 HP brings the hurt tutorial, which sets flag 2 when paged through.
		Data(0).SetHP(80);
		Assert.Contains("When you are hurt", Game.Do("wait 0.2"));
		Game.Do("click NextBtn", "click NextBtn", "click NextBtn", "click NextBtn", "click NextBtn");
		Assert.Equal(1, PlayerPrefs.GetInt("i_flag2"));

		// A second battle in the same test: flag 0 at 18 and flag 3 cleared bring the horse
		// tutorials. Four clicks move flag 0 to 19, and mounting shows the next one, whose end
		// sets flag 3.
		Setup(0, 2, -1);
		PlayerPrefs.SetInt("i_flag0", 18);
		PlayerPrefs.SetInt("i_flag3", 0);
		PlayerPrefs.SetInt("i_playerdata_progress", (int)ProgressType.ReadyForWar);
		Engine.Load("Battle");
		Assert.Contains("ride a horse", Game.Do("wait 0.5"));
		Game.Do("click NextBtn", "click NextBtn", "click NextBtn", "click NextBtn");
		Assert.Equal(19, PlayerPrefs.GetInt("i_flag0"));
		Assert.Contains("now on horseback", Game.Do("click HorseOnBtn", "wait 0.2"));
		Game.Do("click NextBtn", "click NextBtn", "click NextBtn", "click NextBtn", "click NextBtn");
		Assert.Equal(1, PlayerPrefs.GetInt("i_flag3"));
	}

	// 剣は近接防御、矢は遠距離防御で減る。矢の印は一撃ごとに消える（兵士もプレイヤーも）。
	[Fact]
	public void AttackedTakesTheNearOrTheFarDefenceByArrow()
	{
		Setup(0, 2, -1);
		Engine.Load("Battle");
		Game.Do("wait 0.5");
		SoldierAlgo leader = PlayerBattleManager.soldieralgo[2];
		// With DEF 100 and far DEF 20, the expected drops are 5 by sword, 9 after ByArrow, then 5
		// again, since the arrow mark is spent on one hit.
		Data(2).SetDef(100);
		Data(2).SetFarDef(20);
		int hp = Data(2).GetHP();
		leader.Attacked(0);
		Assert.Equal(hp - 5, Data(2).GetHP());
		leader.ByArrow();
		leader.Attacked(0);
		Assert.Equal(hp - 5 - 9, Data(2).GetHP());
		leader.Attacked(0);
		Assert.Equal(hp - 5 - 9 - 5, Data(2).GetHP());
		// 突撃は突撃ステータス（100 + レベル）で当たる
		leader.ChargeAttacked();
		// The charge adds 10 and its hit 5, so 34 are lost in all by this point.
		Assert.Equal(hp - 5 - 9 - 5 - 10 - 5, Data(2).GetHP());
		// 突撃より固い守りでも突撃は最低の1（二倍）で当たり、回復はさせない。突撃を受けた時も一撃は当たる
		Data(2).SetDef(1000);
		leader.ChargeAttacked();
		// At DEF 1000 ChargeAttacked costs 2 and 1, down to hp - 37, and Charged costs 1 more,
		// down to hp - 38.
		Assert.Equal(hp - 34 - 2 - 1, Data(2).GetHP());
		leader.Charged();
		Assert.Equal(hp - 34 - 3 - 1, Data(2).GetHP());

		PlayerControll_Battle player = (PlayerControll_Battle)PlayerBattleManager.soldier[0].GetComponent(typeof(PlayerControll_Battle));
		// The player follows the same rules against attack 200: DEF 100 costs 15, far DEF 300
		// after ByArrow costs 5, then 15 again.
		Data(2).SetAtk(200);
		Data(0).SetDef(100);
		Data(0).SetFarDef(300);
		Data(0).SetHP(100);
		player.Attacked(2);
		Assert.Equal(100 - 15, Data(0).GetHP());
		player.ByArrow();
		player.Attacked(2);
		Assert.Equal(100 - 15 - 5, Data(0).GetHP());
		player.Attacked(2);
		Assert.Equal(100 - 15 - 5 - 15, Data(0).GetHP());
	}

	[Fact]
	public void CheckEndLosesWhenThePlayerFallsAndWinsWhenNoEnemyLeaderIsLeft()
	{
		// Results by battle type index 0, 1, 2: losses 2, 4, 6 and wins 1, 3, 5. Each of the six
		// runs sets up and loads a new battle.
		int[] lost = { 2, 4, 6 }, won = { 1, 3, 5 };
		for(int type = 0; type < 3; type++)
			for(int end = 0; end < 2; end++)
			{
				Setup(type, 2, type == 0 ? -1 : 10);
				// Type 2 moves base 10 from enemy slot 1 to friend slot 1, and its army is
				// expected back in base 10's key.
				if(type == 2) { PlayerPrefs.SetInt("i_BattleFriend1", 10); PlayerPrefs.SetInt("i_BattleEnemy1", -1); }
				Base(10, 7, "Troia", 6);
				Engine.Load("Battle");
				Game.Do("wait 0.2");
				PlayerBattleManager battle = Battle();
				// The loss is forced by the player's HP 0, the win by setting eknightsum to 0.
				if(end == 0) Data(0).SetHP(0);
				else battle.eknightsum = 0;
				Game.Do("wait 5.5");
				Assert.Equal(end == 0 ? lost[type] : won[type], PlayerPrefs.GetInt("i_result"));
				Assert.Equal("Main", Engine.SceneName);
				if(type == 2) Assert.Equal(battle.friend[1].GetArmy(), PlayerPrefs.GetInt("i_basedata10_Army"));
			}
	}

	[Fact]
	public void AmmoHitsOnlyASoldierOfTheOtherSide()
	{
		Setup(0, 2, -1);
		Engine.Load("Battle");
		Game.Do("wait 0.5");
		// An arrow owned by the player, id 0, and placed on friendly soldier 1 must leave it
		// unhurt and stay alive.
		GameObject arrow = (GameObject)Resources.Load("arrowshot_ammo");
		int midia = Data(1).GetHP(), leader = Data(2).GetHP();
		GameObject a = (GameObject)Object.Instantiate(arrow, PlayerBattleManager.soldier[1].transform.position, Quaternion.identity);
		a.SendMessage("SetOwner", 0);
		Engine.Step();
		Assert.Equal(midia, Data(1).GetHP());
		Assert.True(a != null);

		GameObject b = (GameObject)Object.Instantiate(arrow, PlayerBattleManager.soldier[2].transform.position, Quaternion.identity);
		// Owner 1 is soldier 1, whose ATK is used in the expected damage below.
		b.SendMessage("SetOwner", 1);
		Engine.Step();
		// The damage is (owner ATK - target far DEF / 2) / 10 in integer division; ATK 25 and far
		// DEF 10 give (25 - 5) / 10 = 2.
		Assert.Equal(leader - (Data(1).GetAtk() - Data(2).GetFarDef() / 2) / 10, Data(2).GetHP());
		// Unity's == treats a destroyed object as null, so this checks that the arrow was
		// destroyed on the hit; the first arrow, which hit nothing, must be gone 2 seconds later.
		Assert.True(b == null);
		Game.Do("wait 2");
		Assert.True(a == null);
	}
}
