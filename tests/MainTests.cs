/*
 * Tests of the map's world rules set up a new game with NewMap and then call the managers
 * directly. They change bases, units and factions, run battles by hand with RunBattle or over the
 * hourly frames, and read the results back from the static arrays, the screen and Debug.log. Hours
 * pass only while the player moves, so the tests hold keys, often for 2.1 s, to move the world on
 * by an hour. World() joins the visible state into one string, so that a reload can be checked
 * against it.
 */
using UnityEngine;
using Xunit;

public class MainTests
{
	// A new game on the map, past the opening tutorial (event 10, which sets flag0 1) and with the
	// tutorials on talking and joining battles seen (flags 14-16), so that no event holds the map.
	static EventManager NewMap()
	{
		Game.Start();
		PlayerPrefs.SetInt("language", 1);
		// A start value of 0 begins a new game; the reload test sees 2 after InstanceMainData and
		// sets 1 to load from the save.
		PlayerPrefs.SetInt("i_StartMain", 0);
		Engine.Load("Main");
		// One frame starts the opening event, so EndEvent has one to close.
		Engine.Step();
		EventManager em = Game.Managers<EventManager>();
		em.EndEvent();
		foreach(int flag in new int[] { 14, 15, 16 }) em.SetFlag(flag, 1);
		em.SetFlag(0, 1);
		return em;
	}

	static PlayerManager Player() { return Game.Managers<PlayerManager>(); }

	static string World()
	{
		// Joins each base, unit, faction and instant base with its figures and position, then adds
		// the player's ring, hour, fame and flag 0; two strings match only if all of these do.
		string s = "";
		// A city's army is left out; only non-city bases add "/army".
		foreach(BaseData b in BaseManager.basedata) s += b.GetBaseName() + b.GetBaseOwner() + (b.GetIsCity() ? "" : "/" + b.GetArmy()) + b.transform.position + ";";
		foreach(UnitData u in UnitManager.unitdata) s += u.GetPreName() + u.GetUnitName() + u.GetUnitFaction() + u.GetUnitRank() + u.GetArmy() + "/" + u.GetMaxArmy() + u.GetIsAlive() + u.transform.position + ";";
		foreach(FactionData f in FactionManager.factiondata)
		{
			s += f.GetFactionName() + f.GetConquest() + f.GetDefend();
			// Adds the faction's relation to each faction type from 0 to 6.
			for(int j = 0; j < 7; j++) s += f.GetRelation((FactionType)j);
		}
		foreach(InstantBaseData ib in BaseManager.IBdata) s += ib.GetBaseName() + ib.GetArmy() + ib.transform.position + ";";
		return s + Player().GetRing() + " " + Player().GetHour() + " " + Player().GetFame() + " " + Game.Managers<FlagManager>().GetFlag(0);
	}

	[Fact]
	public void TheMapScreenShowsRingArmyHoursLogToDoAndTheButtonsNearby()
	{
		NewMap();
		Player().AddRing(120);
		Player().SetToDo("Enter the city");
		Game.Managers<GUIManager>().SetLog("Freya attacked Ilion!");
		string screen = Game.Do("wait 0.1");
		foreach(string line in new string[] { "[1] button ItemBtn", "[2] button MapBtn", "[3] button SetBtn", "box: 12\u3000", "box: 120", "box: 2/10", "box: Enter the city", "box: Freya attacked Ilion!" })
			Assert.Contains(line, screen);
		// Away from units and bases, neither Talk nor Enter shows; the to-do text is cut out first
		// because it contains "Enter".
		Assert.DoesNotContain("Talk", screen);
		Assert.DoesNotContain("Enter", screen.Replace("Enter the city", ""));
		// Unit 2 moved beside the player brings Talk to the first button; once it is moved away
		// and the player walks for 0.7 s, the city's gate brings Enter.
		UnitManager.unit[2].transform.position = UnitManager.unit[0].transform.position + new Vector3(0.5f, 0, 0);
		Assert.Contains("[1] button TalkBtn", Game.Do("wait 0.1"));
		UnitManager.unit[2].transform.position = new Vector3(20, 2, 20);
		Assert.Contains("[1] button EnterBtn", Game.Do("hold w 0.7"));
	}

	[Fact]
	public void HoldingWMovesThePlayerForwardAndOnlyMovingPassesHours()
	{
		NewMap();
		Transform player = UnitManager.unit[0].transform;
		Game.Do("hold w 3");
		// Three seconds forward from z -1 cover 11.5 to 12.2, about four per second, and pass one
		// hour, from 12 to 13.
		Assert.InRange(player.position.z, -1 + 11.5f, -1 + 12.2f);
		Assert.Equal(13, Player().GetHour());
		Assert.Contains("box: 11\u3000", Game.Do("wait 4"));
		Assert.Equal(13, Player().GetHour());
		Game.Do("hold d 1");
		// With 200 soldiers the player covers about 2 in one second, slower than with the starting
		// 10, and the height stays at 2.
		UnitManager.unitdata[0].SetMaxArmy(200);
		UnitManager.unitdata[0].SetArmy(200);
		float x = player.position.x;
		Game.Do("hold w 1");
		Assert.InRange(player.position.x - x, 1.9f, 2.1f);
		Assert.Equal(2, player.position.y);
	}

	[Fact]
	public void EasingTheStickBackFromARunStopsTheHours()
	{
		NewMap();
		PlayerControll control = Scenes.Get<PlayerControll>(UnitManager.unit[0]);
		// A full push for 0.2 s, then half a push for 4 s, leaves the hour at 12.
		control.moveJoystick.position = new Vector2(0, 1);
		Game.Do("wait 0.2");
		control.moveJoystick.position = new Vector2(0, 0.5f);
		Game.Do("wait 4");
		Assert.Equal(12, Player().GetHour());
	}

	[Fact]
	public void AnHourGrowsTheCitiesAndCapsTheCastlesAndGoneInstantBasesComeBack()
	{
		NewMap();
		BaseData city = BaseManager.basedata[0], castle = BaseManager.basedata[9];
		int army = city.GetArmy();
		// 250 is over the castle's hourly cap of 200; den 5, with 4 soldiers, is gone after a
		// second.
		castle.SetArmy(250);
		GameObject den = BaseManager.IB[5];
		BaseManager.IBdata[5].SetArmy(4);
		Game.Do("wait 1");
		Assert.True(den == null);
		// Without a passing hour, the lord stays where he is.
		Vector3 lord = UnitManager.unit[3].transform.position;
		Game.Do("wait 1");
		Assert.Equal(lord, UnitManager.unit[3].transform.position);
		// Walking for 2.1 s passes an hour: the city gains 1, the castle is cut to 200, the den
		// comes back with 5 to 9 soldiers at height 2, and the lord moves.
		Game.Do("hold w 2.1");
		Assert.Equal(army + 1, city.GetArmy());
		Assert.Equal(200, castle.GetArmy());
		Assert.Equal("＜Holy Empire of Crete＞\nLindos（" + (army + 1) + "）", ((TextMesh)city.GetComponentInChildren(typeof(TextMesh))).text);
		Assert.Equal("Bandits' Den", BaseManager.IBdata[5].GetBaseName());
		Assert.InRange(BaseManager.IBdata[5].GetArmy(), 5, 9);
		Assert.Equal(2, BaseManager.IB[5].transform.position.y);
		Assert.NotEqual(lord, UnitManager.unit[3].transform.position);
	}

	[Fact]
	public void AWorldBattleIsFoughtHourByHourAndWrittenToTheLog()
	{
		NewMap();
		// Sigrun with 15 against Ilos with 120: an hour costs her 12, a tenth of 120, leaving 3,
		// and costs Ilos 1, a tenth of 15 rounded down, leaving 119; the next hour ends her army.
		UnitManager.unitdata[7].SetArmy(15);
		Game.Managers<BattleManager>().StartBattle(2, 7, false);
		Assert.Contains("Dardanian Empire（120）vsKingdom of Freesian（15） at", Host.Look());
		Assert.Contains("box: Ilos attacked Sigrun!", Game.Do("hold w 2.1"));
		Assert.Contains("Dardanian Empire（119）vsKingdom of Freesian（3） at", Host.Look());
		Assert.Contains("box: Ilos has won the battle!", Game.Do("hold w 2"));
		Assert.DoesNotContain("vs", Host.Look());
		Assert.Equal(0, UnitManager.unitdata[7].GetArmy());
		Assert.Equal("Empire has won the Battle!", Debug.log.FindLast(delegate(string line) { return line.EndsWith(" has won the Battle!"); }));
	}

	[Fact]
	public void AWorldBattleGoesOnWhenItsFirstAttackerHasLeft()
	{
		NewMap();
		// Ilos starts with one soldier and unit 3 joins the attackers; after two hours Ilos's slot
		// is -1 while the battle goes on under the Empire's label.
		UnitManager.unitdata[2].SetArmy(1);
		Game.Managers<BattleManager>().StartBattle(2, 7, false);
		Game.Managers<BattleManager>().JoinBattle(0, 3);
		// Clearing the log first limits the exception check to these two hours.
		Debug.log.Clear();
		Game.Do("hold w 2.1", "hold w 2.1");
		Assert.Equal(-1, BattleManager.battledata[0].GetAttackerID(0));
		Assert.Contains("Dardanian Empire（", Host.Look());
		Assert.DoesNotContain(Debug.log, l => l.Contains("Exception"));
	}

	[Fact]
	public void LeavingTheMapAndComingBackRebuildsTheSameWorld()
	{
		NewMap();
		Player().AddRing(50);
		FactionManager.factiondata[2].SetRelation(FactionType.Holy, RelationType.War);
		BaseManager.basedata[12].SetBaseOwner(6);
		// The ring, a relation, a base owner and the walked positions all change before the
		// snapshot.
		Game.Do("hold w 2.5", "hold d 1", "hold w 1");
		string world = World();
		// InstanceMainData keeps the world for the reload; Main then starts with i_StartMain 2 and
		// rebuilds the same world.
		Game.Managers<DataManager>().InstanceMainData();
		Engine.Load("Main");
		Game.Do("wait 0.1");
		Assert.Equal(2, PlayerPrefs.GetInt("i_StartMain"));
		Assert.Equal(world, World());
		// SaveMainData writes the save, and i_StartMain 1 loads Main from it, again to the same
		// world.
		Game.Managers<DataManager>().SaveMainData();
		Assert.Equal(1, PlayerPrefs.GetInt("Saved"));
		PlayerPrefs.SetInt("i_StartMain", 1);
		Engine.Load("Main");
		Game.Do("wait 0.1");
		Assert.Equal(world, World());
	}

	[Fact]
	public void BaseArmiesStayBetweenNoneAndTheirCaps()
	{
		NewMap();
		BaseData castle = BaseManager.basedata[9], holycity = BaseManager.basedata[0];
		// AddArmy keeps a castle's army between 0 and 1000.
		castle.AddArmy(5000);
		Assert.Equal(1000, castle.GetArmy());
		castle.AddArmy(-5000);
		Assert.Equal(0, castle.GetArmy());
		holycity.SetArmy(1200);
		BaseManager.basedata[1].SetArmy(999);
		// After an hour, the city's 1200 is cut to 1000, and base 1's 999 grows by 1 to the same
		// cap.
		Game.Do("hold w 2.1");
		Assert.Equal(1000, holycity.GetArmy());
		Assert.Equal(1000, BaseManager.basedata[1].GetArmy());
	}

	[Fact]
	public void AUnitsArmyStaysUnderItsMaxAndThePlayersNeverFallsUnderTwo()
	{
		NewMap();
		UnitData player = UnitManager.unitdata[0], lord = UnitManager.unitdata[3];
		// The player's army floors at 2 and tops out at his max of 10; a lord's army can fall to
		// 0, which his label shows.
		player.AddArmy(-100);
		Assert.Equal(2, player.GetArmy());
		player.AddArmy(100);
		Assert.Equal(10, player.GetArmy());
		lord.AddArmy(-1000);
		Assert.Equal(0, lord.GetArmy());
		Assert.Equal("＜Dardanian Empire＞\nAssarakos（0）", ((TextMesh)lord.GetComponentInChildren(typeof(TextMesh))).text);
	}

	[Fact]
	public void TheNationsStartAtPeaceWithOneAnotherAndAtWarWithTheBandits()
	{
		NewMap();
		FactionData empire = FactionManager.factiondata[1], bandits = FactionManager.factiondata[6];
		Assert.Equal(RelationType.Peace, empire.GetRelation(FactionType.Kingdom));
		Assert.Equal(RelationType.Peace, empire.GetRelation(FactionType.Mercenary));
		Assert.Equal(RelationType.War, empire.GetRelation(FactionType.Burgler));
		Assert.Equal(RelationType.War, bandits.GetRelation(FactionType.Holy));
	}

	[Fact]
	public void ABattleHourCostsEachSideATenthOfTheOthersArmyAndASiegeEndsWithTheBase()
	{
		EventManager em = NewMap();
		BattleManager bm = Game.Managers<BattleManager>();
		bm.StartBattle(2, 7, false);
		// Unit 6, with 300, joins unit 7 among the defenders; a step sets the battle up before
		// RunBattle plays one hour.
		bm.JoinBattle(0, 6);
		Engine.Step();
		BattleData field = BattleManager.battledata[0];
		field.RunBattle();
		// 120 attack: the defenders lose 12 shared by army (3 of 120 and 8 of 300, out of 420); 409 defend: the attacker loses 40
		Assert.Equal(120 - 3, UnitManager.unitdata[7].GetArmy());
		Assert.Equal(300 - 8, UnitManager.unitdata[6].GetArmy());
		Assert.Equal(120 - 40, UnitManager.unitdata[2].GetArmy());
		// Unit 16, with 300, besieges base 9, whose army is cut to 20.
		bm.StartBattle(16, 9, true);
		BaseManager.basedata[9].SetArmy(20);
		Engine.Step();
		BattleManager.battledata[1].RunBattle();
		// 300 attack a base: 30 lost, the base falls, the attackers win and the nation takes it
		Assert.Equal(0, BaseManager.basedata[9].GetArmy());
		Assert.Equal(AlgoType.Winner, UnitManager.unitdata[16].GetAlgo());
		Assert.Equal(300, UnitManager.unitdata[16].GetArmy());
		// The fall starts an event whose IDs 1 and 2 hold 4 and the base, 9; the next frame
		// removes the battle.
		Assert.True(Game.Managers<GUIManager>().isEvent);
		Assert.Equal(4, em.GetID(1));
		Assert.Equal(9, em.GetID(2));
		Engine.Step();
		Assert.True(BattleManager.battledata[1] == null);
	}

	// Brynja (unit 9) of the Kingdom defends Ilion (base 9), given to the Kingdom, against Ilos: out
	// of soldiers she leaves the siege and the castle stays in it; back in, with Ilos spent, she wins.
	[Fact]
	public void ADefenderNumberedAsTheBesiegedBaseLeavesAndWinsInHerOwnPlace()
	{
		NewMap();
		BattleManager bm = Game.Managers<BattleManager>();
		// Base 9 goes to unit 6, and unit 9 joins its defenders with one soldier.
		BaseManager.basedata[9].SetBaseOwner(6);
		bm.StartBattle(2, 9, true);
		bm.JoinBattle(0, 9);
		UnitManager.unitdata[9].SetArmy(1);
		Engine.Step();
		BattleData siege = BattleManager.battledata[0];
		siege.RunBattle();
		// After the hour, slot 0 still reads 9, the base's number, while slot 1 is -1; no event
		// starts, so the siege goes on.
		Assert.Equal(9, siege.GetDefenderID(0));
		Assert.Equal(-1, siege.GetDefenderID(1));
		Assert.False(Game.Managers<GUIManager>().isEvent);
		// Back in with 160 against Ilos's one soldier, she wins, and the log names her.
		UnitManager.unitdata[9].SetArmy(160);
		bm.JoinBattle(0, 9);
		UnitManager.unitdata[2].SetArmy(1);
		siege.RunBattle();
		Assert.Equal(AlgoType.Winner, UnitManager.unitdata[9].GetAlgo());
		Assert.Equal("Brynja has won the battle!", Game.Managers<GUIManager>().GetLog());
	}
}
