/*
 * Tests of the map's events start a fresh game through Map(), then move the player's unit, click
 * the screen's buttons through Game.Do, and check the text shown, the managers' state and the
 * PlayerPrefs keys the map writes before it loads the Battle or City scene. Map sets the static
 * flags field, so it has to run before any test uses flags. A second Map call inside a test resets
 * the whole world for the next case. BackFromBattle writes the result keys a battle leaves and
 * reloads Main, and Until passes hours until a condition holds.
 */
using UnityEngine;
using Xunit;

// The world map's events (EventScript.Run), started through the buttons and triggers that start them.
public class EventTests
{
	/// <summary>
	/// Holds the FlagManager found by the last Map call; after a later Engine.Load, the tests read
	/// flag 0 through Game.Managers instead.
	/// </summary>
	static FlagManager flags;

	// A new game on the map, in English, past the first tutorial line, with the button tutorials seen.
	static void Map()
	{
		// Game.Start clears PlayerPrefs and seeds Random with 1, so each test's world starts the
		// same and its rolls repeat.
		Game.Start();
		PlayerPrefs.SetInt("language", 1);
		Engine.Load("Main");
		// The short wait lets the opening line appear; Next dismisses it.
		Game.Do("wait 0.2", "click NextBtn");
		flags = Game.Managers<FlagManager>();
		// Flags 14 to 16 mark the talk and battle tutorials as seen, so they do not break into the
		// screens checked below.
		flags.SetFlag(14, 1);
		flags.SetFlag(15, 1);
		flags.SetFlag(16, 1);
		// Flag 0 at 14 is the story step after the "become a knight" line, so the earlier story
		// lines stay off the map.
		flags.SetFlag(0, 14);
	}

	static PlayerManager Player() { return Game.Managers<PlayerManager>(); }
	static BattleManager Battles() { return Game.Managers<BattleManager>(); }
	/// <summary>
	/// Moves unit 0, the player, straight to the spot without walking; the buttons near it show
	/// from the next frame.
	/// </summary>
	static void To(Vector3 p) { UnitManager.unit[0].transform.position = p; }
	/// <summary>
	/// Casts the numbers to the enums; by the tests' comments, Join(3, 1) gives a knight of the
	/// Empire and Join(4, 1) a lord of the Empire.
	/// </summary>
	static void Join(int rank, int faction) { UnitManager.unitdata[0].SetUnitRank((RankType)rank); UnitManager.unitdata[0].SetUnitFaction((FactionType)faction); }

	// A siege of base 4 (Freesia, the Kingdom's) by Ilos of the Empire, the player joining the side clicked.
	static void JoinSiege(string side)
	{
		// Unit 2 attacks base 4; true makes it a siege, where false elsewhere starts a field
		// battle between units.
		Battles().StartBattle(2, 4, true);
		To(BaseManager.@base[4].transform.position);
		// At a besieged base, Enter shows the siege line instead of going into the city.
		Assert.Contains("Freesia is under siege.", Game.Do("wait 0.1", "click EnterBtn"));
		// The 2.5 second wait lets the switch to the Battle scene finish before the keys are read.
		Game.Do("click " + side, "wait 2.5");
	}

	// The map again after a battle that ended with these figures (what the battle scene writes).
	static string BackFromBattle(int result, int kill, int point)
	{
		// The tests read result 3 as a win and 6 as a loss; the map clears i_result to -1 once it
		// has shown the result.
		PlayerPrefs.SetInt("i_result", result);
		// Hits are fixed at 7, which is why the win line reads "Hits 7".
		PlayerPrefs.SetInt("i_hit", 7);
		PlayerPrefs.SetInt("i_kill", kill);
		PlayerPrefs.SetInt("i_point", point);
		Engine.Load("Main");
		return Game.Do("wait 0.3");
	}

	// Lets the hours pass (the world acts once an hour) until done, stopping at the frame it is.
	static void Until(System.Func<bool> done)
	{
		// Runs at most 300 hours, and done is checked before every hour and every frame, so the
		// loop stops on the frame where the condition turns true.
		for (int h = 0; h < 300 && !done(); h++)
		{
			// 13 + h % 10 runs from 13 to 22 and back, so each hour set differs from the last and
			// never lands on 0 or 11, the hours the salary and castle-grant tests use.
			Player().SetHour(13 + h % 10);
			// Up to six frames of 0.05 s give the world's hourly turn time to run.
			for (int f = 0; f < 6 && !done(); f++) Game.Do("wait 0.05");
		}
	}

	[Fact]
	public void TalkShowsTheUnitAndJoinsAFieldBattle()
	{
		Map();
		// Half a unit to the side puts unit 5 within talking range, so TalkBtn shows.
		UnitManager.unit[5].transform.position = UnitManager.unit[0].transform.position + new Vector3(0.5f, 0, 0);
		Assert.Contains("Nation: Dardanian Empire\n    Army: 180", Game.Do("wait 0.1", "click TalkBtn"));
		Assert.Equal(1, UnitManager.unitdata[5].GetFriendShip());
		// Next closes the unit's card, and the map's buttons come back.
		Assert.Contains("TalkBtn", Game.Do("click NextBtn"));
		// Unit 7 stands on the player's spot and is a side of the field battle started next, so
		// Talk asks which side to join instead of showing a card.
		UnitManager.unit[7].transform.position = UnitManager.unit[0].transform.position;
		Battles().StartBattle(2, 7, false);
		Assert.Contains("Which side will you join?", Game.Do("click TalkBtn"));
		Game.Do("click Defenders", "wait 2.5");
		// Joining the defenders puts unit 7 in friend slot 1 and the attacker, unit 2, in enemy
		// slot 0; type 0 marks a field battle.
		Assert.Equal(7, PlayerPrefs.GetInt("i_BattleFriend1"));
		Assert.Equal(2, PlayerPrefs.GetInt("i_BattleEnemy0"));
		Assert.Equal(0, PlayerPrefs.GetInt("i_BattleType"));
		Assert.Equal("Battle", Engine.SceneName);
	}

	[Fact]
	public void EnterGoesIntoABaseRaidsAnInstantBaseOrJoinsASiege()
	{
		Map();
		// Base 3 is a city, so Enter loads the City scene, records which city it is, and saves
		// flag 0 as i_flag0.
		To(BaseManager.@base[3].transform.position);
		Game.Do("wait 0.1", "click EnterBtn");
		Assert.Equal("City", Engine.SceneName);
		Assert.Equal(3, PlayerPrefs.GetInt("i_playerdata_incity"));
		Assert.Equal(14, PlayerPrefs.GetInt("i_flag0"));

		Map();
		// IB[0] is the first instant base, a bandits' den; entering it starts a raid.
		To(BaseManager.IB[0].transform.position);
		Assert.Contains("You raid the Bandits' Den!", Game.Do("wait 0.1", "click EnterBtn"));
		Game.Do("wait 2.5");
		// Type 3 marks a raid: the den's index goes to i_BattleIBID, and enemy slot 1 stays at -1,
		// empty.
		Assert.Equal(3, PlayerPrefs.GetInt("i_BattleType"));
		Assert.Equal(0, PlayerPrefs.GetInt("i_BattleIBID"));
		Assert.Equal(0, PlayerPrefs.GetInt("i_BattleEnemy0"));
		Assert.Equal(-1, PlayerPrefs.GetInt("i_BattleEnemy1"));
		Assert.Equal("Battle", Engine.SceneName);

		Map();
		JoinSiege("Attackers");
		// Type 1 marks a siege: the besieged base 4 fills enemy slot 1, and Ilos, unit 2, fills
		// friend slot 1.
		Assert.Equal(1, PlayerPrefs.GetInt("i_BattleType"));
		Assert.Equal(4, PlayerPrefs.GetInt("i_BattleEnemy1"));
		Assert.Equal(2, PlayerPrefs.GetInt("i_BattleFriend1"));
		Assert.Equal("Battle", Engine.SceneName);
	}

	[Fact]
	public void StatusShowsThePlayersFigures()
	{
		Map();
		// Ring 120 and fame 30 reach the status screen unchanged; 2/10 is the player's starting
		// army and its cap.
		Player().SetRing(120);
		Player().SetFame(30);
		string screen = Game.Do("click ItemBtn");
		Assert.Contains("Rank: Mercenary  Fame: 30  Ring: 120  Army: 2/10", screen);
		Assert.Contains("100 / 100 / 100 / 100 / 100 / 100 / 100 / 1", screen);
		Assert.Contains("Ult: None", screen);
		Assert.Contains("Quest: You have not accepted any quests", screen);
		Assert.Contains("Goal: 騎士となるため", screen);
		Assert.Contains("ItemBtn", Game.Do("click NextBtn"));
	}

	[Fact]
	public void MapShowsTheBasesUntilNext()
	{
		Map();
		// The map screen lists the bases; Next closes it, leaving none of their names on screen.
		string screen = Game.Do("click MapBtn");
		Assert.Contains("【Lindos】", screen);
		Assert.Contains("box: Ilion", screen);
		Assert.Contains("image: SelfTip", screen);
		screen = Game.Do("click NextBtn");
		Assert.DoesNotContain("Lindos", screen);
		Assert.Contains("MapBtn", screen);
	}

	[Fact]
	public void SetSavesGoesBackToTheTitleOrCancels()
	{
		Map();
		// Save copies the state to keys with the s_ prefix and sets Saved to 1; Cancel then closes
		// the menu without leaving the map.
		Player().SetRing(321);
		Assert.Contains("Saved", Game.Do("click SetBtn", "click Save"));
		Assert.Equal(1, PlayerPrefs.GetInt("Saved"));
		Assert.Equal(321, PlayerPrefs.GetInt("s_playerdata_ring"));
		Assert.Contains("SetBtn", Game.Do("click NextBtn", "click SetBtn", "click Cancel"));
		Game.Do("click SetBtn", "click Back to title");
		Assert.Equal("Title", Engine.SceneName);

		// Continue on the title reads the saved keys back; the later waits let the scene load, and
		// the ring and flag 0 return as saved.
		Engine.Load("Title");
		Game.Do("wait 0.1", "click continue", "wait 1.5", "wait 0.5");
		Assert.Equal("Main", Engine.SceneName);
		Assert.Equal(321, Player().GetRing());
		Assert.Equal(14, Game.Managers<FlagManager>().GetFlag(0));
	}

	// A mercenary who took Freesia with the Empire's attackers: the base goes to the Emperor and the
	// war on it ends; the last base that way brings the ending.
	[Fact]
	public void AfterAWonSiegeTheResultPaysAndTheBaseFallsToTheNationFoughtFor()
	{
		// The Empire already attacks base 4 and the Kingdom defends it, so the win has to clear
		// both.
		Map();
		FactionManager.factiondata[1].SetConquest(4);
		FactionManager.factiondata[2].SetDefend(4);
		JoinSiege("Attackers");
		// A win with 4 kills and 30 points: the points come back as ring and the kills as fame,
		// giving ring 30 and fame 4 below.
		string screen = BackFromBattle(3, 4, 30);
		Assert.Contains("You won the battle!\n    Hits 7  Kills 4  Points 30", screen);
		Assert.DoesNotContain("You won", Game.Do("click NextBtn", "wait 0.5"));
		// Owner 1 is unit 1, the Empire's king, so the base falls to the nation the player fought
		// for.
		Assert.Equal(1, BaseManager.basedata[4].GetBaseOwner());
		Assert.Equal(-1, FactionManager.factiondata[1].GetConquest());
		Assert.Equal(-1, FactionManager.factiondata[2].GetDefend());
		Assert.Contains("Freesia has fallen to Dardanian Empire!", Game.Managers<GUIManager>().GetLog());
		Assert.Equal(30, Player().GetRing());
		Assert.Equal(4, Player().GetFame());
		// The cleared key keeps the result from showing again on the next load.
		Assert.Equal(-1, PlayerPrefs.GetInt("i_result"));

		Map();
		Join(5, 1);
		// With the side tutorials seen, flag 0 at 29 and every other base made the player's,
		// Freesia is the last base outside the nation.
		foreach (int f in new int[] { 4, 5, 6, 7, 8, 20 }) flags.SetFlag(f, 1);
		flags.SetFlag(0, 29);
		for (int b = 0; b < BaseManager.@base.Length; b++) if (b != 4) BaseManager.basedata[b].SetBaseOwner(0);
		JoinSiege("Attackers");
		BackFromBattle(3, 0, 0);
		Game.Do("click NextBtn", "wait 0.3");
		// The fall of that last base moves flag 0 from 29 to 30, the ending step.
		Assert.Equal(30, Game.Managers<FlagManager>().GetFlag(0));
	}

	[Fact]
	public void SalaryRaiseAndAFinishedQuestPay()
	{
		Map();
		// A knight of the Empire, ready for war, with pay 50 and fame 200, and a quest whose
		// progress already reaches its count of 10.
		Join(3, 1);
		Player().SetProgress(ProgressType.ReadyForWar);
		Player().SetPay(50);
		Player().SetFame(200);
		Player().NewQuest(0, 2, 100, 10);
		Player().AddQuestProgress(10);
		// Hour 0 pays the salary, ends the quest and raises the pay, each on its own screen in
		// that order.
		Player().SetHour(0);
		Assert.Contains("salary of 50 ring", Game.Do("wait 0.3"));
		Assert.Contains("Quest complete!\n    You received a reward of 100 ring.", Game.Do("click NextBtn", "wait 0.3"));
		Assert.Contains("salary is now 210 ring", Game.Do("click NextBtn", "wait 0.3"));
		Assert.Contains("ItemBtn", Game.Do("click NextBtn", "wait 0.5"));
		// The ring is the 50 salary plus the 100 reward; the raise to 210 is not yet paid.
		Assert.Equal(150, Player().GetRing());
		Assert.Equal(-1, Player().GetQuest());
	}

	// A lord of the Empire: Freesia, to conquer, falls to the Empire; Abydos, to defend, is held
	// when its siege ends with the attacker's army gone.
	[Fact]
	public void ConquestAndDefendQuestsPayWhenTheirBaseFallsOrIsHeld()
	{
		Map();
		Join(4, 1);
		// WinSiege hands base 4 to the Empire at once, which is the conquest the quest asks for.
		Player().NewQuest((int)QuestType.Conquest, 4, 300, 1);
		Battles().WinSiege(1, 4);
		Assert.Contains("Quest complete!\n    You received a reward of 300 ring.", Game.Do("wait 0.3"));
		Game.Do("click NextBtn", "wait 0.3");
		Assert.Equal(-1, Player().GetQuest());

		Player().NewQuest((int)QuestType.Defend, 3, 200, 1);
		// Sigrun, unit 7, attacks base 3 with one soldier, so the siege ends with the base held
		// within the hours Until passes.
		UnitManager.unitdata[7].SetArmy(1);
		Battles().StartBattle(7, 3, true);
		Until(delegate { return BattleManager.battle[0] == null; });
		Assert.Contains("Quest complete!\n    You received a reward of 200 ring.", Game.Do("wait 0.3"));
		// 300 from the conquest plus 200 from the defence.
		Assert.Equal(500, Player().GetRing());
	}

	// At a den, where no base is near, and with no attack or defence of the nation.
	[Fact]
	public void TheSiegeLinesStartOnlyAtABase()
	{
		Map();
		Join(3, 1);
		// Flag 0 at 20 is the war step, with flags 4 and 5 seen; at the den, the siege lines
		// behind flags 6 and 7 stay unshown, and the buttons stay on screen.
		flags.SetFlag(0, 20);
		flags.SetFlag(4, 1);
		flags.SetFlag(5, 1);
		To(BaseManager.IB[0].transform.position);
		Assert.Contains("EnterBtn", Game.Do("wait 0.3"));
		Assert.Equal(0, flags.GetFlag(6));
		flags.SetFlag(6, 1);
		Assert.Contains("EnterBtn", Game.Do("wait 0.3"));
		Assert.Equal(0, flags.GetFlag(7));
	}

	[Fact]
	public void TheWarsSetAttacksDefencesFallenBasesAndRetreats()
	{
		Map();
		GUIManager gui = Game.Managers<GUIManager>();
		// Faction 3, the Republic of Elysion, attacks base 10, Lampsakos; the Empire, faction 1,
		// answers by defending it within the hours Until passes.
		FactionManager.factiondata[3].SetConquest(10);
		Until(delegate { return FactionManager.factiondata[1].GetDefend() != -1; });
		Assert.Equal(10, FactionManager.factiondata[1].GetDefend());
		Assert.Contains("Dardanian Empire moves to defend Lampsakos!", gui.GetLog());

		// Flag 0 at 19 brings the war line at once, after which the nations start attacks.
		flags.SetFlag(0, 19);
		Assert.Contains("The war has begun!", Game.Do("wait 0.3"));
		Game.Do("click NextBtn");
		int attacker = -1;
		// Looks at factions 1 to 4 other than 3, which already attacks, and keeps the last one
		// found with a target.
		Until(delegate { for (int i = 1; i < 5; i++) if (i != 3 && FactionManager.factiondata[i].GetConquest() != -1) attacker = i; return attacker != -1; });
		int target = FactionManager.factiondata[attacker].GetConquest();
		// The base's owner is a unit, and that unit's faction is the nation under attack.
		int owner = (int)UnitManager.unitdata[BaseManager.basedata[target].GetBaseOwner()].GetUnitFaction();
		Assert.NotEqual(attacker, owner);
		Assert.False(BaseManager.basedata[target].GetIsCity());
		Assert.Equal(target, FactionManager.factiondata[owner].GetDefend());
		Assert.Contains("has begun to attack " + BaseManager.basedata[target].GetBaseName(), gui.GetLog());

		// Taking the base gives it to the attacker's king and ends both the attack and the
		// matching defence.
		Battles().WinSiege(attacker, target);
		Game.Do("wait 0.3");
		Assert.Equal(FactionManager.factiondata[attacker].GetKing(), BaseManager.basedata[target].GetBaseOwner());
		Assert.Equal(-1, FactionManager.factiondata[attacker].GetConquest());
		Assert.Equal(-1, FactionManager.factiondata[owner].GetDefend());
		Assert.Contains("has fallen to", gui.GetLog());

		// With unit 11 set to 10 soldiers and idle, the Republic drops its attack within the
		// frames waited; the line is looked for in the full log, not only the latest line.
		UnitManager.unitdata[11].SetArmy(10);
		UnitManager.unitdata[11].SetAlgo(AlgoType.Idle);
		Game.Do("wait 0.3");
		Assert.Equal(-1, FactionManager.factiondata[3].GetConquest());
		Assert.Contains("Republic of Elysion gave up the attack on Lampsakos.", gui.GetFullLog());
	}

	// The nations roll once an hour: an hour whose first frame starts no castle grant (at eleven,
	// three nations without a king) or no attack or defence (at war) starts none later on.
	[Fact]
	public void TheNationsRollForTheHourOnce()
	{
		// Pass 0 makes units 1, 6 and 11 lords, leaving three nations without a king, for the
		// castle grants at eleven; pass 1 puts nations 1 to 4 at war with each other, for attacks
		// and defences.
		for (int war = 0; war < 2; war++)
		{
			Map();
			if (war == 0) foreach (int king in new int[] { 1, 6, 11 }) UnitManager.unitdata[king].SetUnitRank(RankType.Lord);
			else for (int j = 1; j < 5; j++) for (int k = 1; k < 5; k++) if (j != k) FactionManager.factiondata[j].SetRelation((FactionType)k, RelationType.War);
			for (int h = 0; h < 8; h++)
			{
				// Pass 0 alternates 11 and 10 so that each hour set is new; pass 1 runs from 13 to
				// 20.
				Player().SetHour(war == 0 ? 11 - h % 2 : 13 + h);
				// One step runs only the hour's first frame; isEvent then tells whether that frame
				// started anything.
				Engine.Step();
				int rolled = Rolled();
				bool started = Game.Managers<GUIManager>().isEvent;
				Game.Do("wait 1");
				// If the first frame started nothing, the rest of the hour must add no new grant,
				// attack or defence line.
				if (!started) Assert.True(Rolled() <= rolled);
			}
		}
	}

	// The log lines of what the roll starts: a castle granted, an attack or a defence.
	static int Rolled()
	{
		int n = 0;
		// Counts over the full log, so lines that the latest log no longer shows still count.
		foreach (string line in Game.Managers<GUIManager>().GetFullLog().Split('\n'))
			if (line.Contains(" became the lord of ") || line.Contains(" has begun to attack ") || line.Contains(" moves to defend ")) n++;
		return n;
	}

	[Fact]
	public void ATalkedBattleSideMapsToItsKeysAndLeaveJoinsNothing()
	{
		Map();
		UnitManager.unit[7].transform.position = UnitManager.unit[0].transform.position;
		Battles().StartBattle(2, 7, false);
		// Joining the attackers puts the player in friend slot 0 beside Ilos in slot 1, with unit
		// 7 as the enemy.
		Game.Do("wait 0.1", "click TalkBtn", "click Attackers", "wait 2.5");
		Assert.Equal(0, PlayerPrefs.GetInt("i_BattleFriend0"));
		Assert.Equal(2, PlayerPrefs.GetInt("i_BattleFriend1"));
		Assert.Equal(7, PlayerPrefs.GetInt("i_BattleEnemy0"));

		Map();
		UnitManager.unit[7].transform.position = UnitManager.unit[0].transform.position;
		Battles().StartBattle(2, 7, false);
		// Leave closes the question, and the map's buttons come back without a battle.
		Assert.Contains("TalkBtn", Game.Do("wait 0.1", "click TalkBtn", "click Leave", "wait 2.5"));
		Assert.NotEqual("Battle", Engine.SceneName);
	}

	[Fact]
	public void ALostDefenceGivesTheBaseToTheAttackersKingAndTheResultIsShownOnce()
	{
		Map();
		// A knight of the Kingdom, faction 2, defending its own Freesia against the Empire.
		Join(3, 2);
		JoinSiege("Defenders");
		// Result 6 is a loss: the base goes to unit 1, the Empire's king, and the EventManager's
		// result returns to -1.
		Assert.Contains("You lost the battle", BackFromBattle(6, 0, 5));
		Assert.DoesNotContain("You lost the battle", Game.Do("click NextBtn", "wait 1"));
		Assert.Equal(1, BaseManager.basedata[4].GetBaseOwner());
		Assert.Equal(-1, Game.Managers<EventManager>().GetResult());
	}

	[Fact]
	public void AUnitThatCatchesThePlayerForcesAFieldBattle()
	{
		Map();
		// Unit 3, chasing unit 0 from the same spot, catches the player in the first frames.
		UnitManager.unit[3].transform.position = UnitManager.unit[0].transform.position;
		UnitManager.unitdata[3].SetTargetType(TargetType.Unit);
		UnitManager.unitdata[3].SetTargetUnit(0);
		UnitManager.unitdata[3].SetAlgo(AlgoType.Chase);
		string screen = Game.Do("wait 0.3");
		Assert.Contains("Assarakos has attacked you!", screen);
		// The attack screen has no Next button, so the player has to fight.
		Assert.DoesNotContain("NextBtn", screen);
		Game.Do("click Fight", "wait 2.5");
		Assert.Equal(3, PlayerPrefs.GetInt("i_BattleEnemy0"));
		Assert.Equal(0, PlayerPrefs.GetInt("i_BattleType"));
		Assert.Equal("Battle", Engine.SceneName);
	}

	// Sigrun of the Kingdom, at war with the Empire, guards near a knight of the Empire walking up.
	[Fact]
	public void AnEnemyLordWithALargerArmyNearThePlayerAttacksHim()
	{
		Map();
		Join(3, 1);
		// With the Kingdom at war with the Empire, the player, a knight of the Empire, is an enemy
		// to Sigrun.
		FactionManager.factiondata[2].SetRelation(FactionType.Empire, RelationType.War);
		// Sigrun stands 1.5 ahead on z, guarding on her way to a far point; holding w walks the
		// player up to her.
		UnitManager.unit[7].transform.position = UnitManager.unit[0].transform.position + new Vector3(0, 0, 1.5f);
		UnitManager.unitdata[7].SetTargetType(TargetType.Pos);
		UnitManager.unitdata[7].SetTargetPos(new Vector3(30, 0, 30));
		UnitManager.unitdata[7].SetAlgo(AlgoType.Secure);
		Assert.Contains("Sigrun has attacked you!", Game.Do("wait 0.1", "hold w 0.5"));
		Game.Do("click Fight", "wait 2.5");
		Assert.Equal(7, PlayerPrefs.GetInt("i_BattleEnemy0"));
		Assert.Equal("Battle", Engine.SceneName);
	}

	// A siege of Zakros (a base id past the units') whose base changes to the attacker's nation.
	[Fact]
	public void ASiegeWhoseTwoSidesEndUpInOneNationIsRemoved()
	{
		Map();
		// Unit 2 besieges base 24, Zakros; giving the base to unit 1 puts both sides in the
		// Empire, and within 0.2 s the battle is removed and its label is gone.
		Battles().StartBattle(2, 24, true);
		BaseManager.basedata[24].SetBaseOwner(1);
		Game.Do("wait 0.2");
		Assert.True(BattleManager.battle[0] == null);
		Assert.DoesNotContain("vs", Host.Look());
	}

	[Fact]
	public void CastlesGoToLordsAndTheKingOffersThePlayerAChoice()
	{
		Map();
		// At hour 11 the kings grant castles: Ilion, base 9, goes to Ilos, unit 2, a lord of the
		// Empire.
		Player().SetHour(11);
		Game.Do("wait 0.3");
		Assert.Equal(2, BaseManager.basedata[9].GetBaseOwner());
		Assert.Contains("Ilos became the lord of Ilion.", Game.Managers<GUIManager>().GetLog());

		// With the Empire fallen, the next nation's lord has his castle
		Map();
		// With the Empire marked dead, base 13 goes to unit 7 instead.
		FactionManager.factiondata[1].SetIsDead(1);
		Player().SetHour(11);
		Game.Do("wait 0.3");
		Assert.Equal(7, BaseManager.basedata[13].GetBaseOwner());

		Map();
		Join(4, 1);
		// As a lord at step 23, the player is offered the castles left as buttons; taking
		// Lampsakos makes it his and moves flag 0 to 24.
		flags.SetFlag(0, 23);
		Player().SetHour(11);
		string screen = Game.Do("wait 0.3");
		Assert.Contains("button Ilion", screen);
		Assert.Contains("button Sigeion", screen);
		Game.Do("click Lampsakos");
		Assert.Equal(0, BaseManager.basedata[10].GetBaseOwner());
		Assert.Equal(24, flags.GetFlag(0));
		Assert.Contains("You were granted Lampsakos", Game.Managers<GUIManager>().GetLog());
	}

	[Fact]
	public void AGrantWithOneCastleLeftOffersOnlyThatOne()
	{
		Map();
		Join(4, 1);
		// Bases 10 to 12 go to unit 3, leaving Ilion as the only castle to grant, so it is listed
		// alone as button 1.
		for (int b = 10; b < 13; b++) BaseManager.basedata[b].SetBaseOwner(3);
		Player().SetHour(11);
		string screen = Game.Do("wait 0.3");
		Assert.Contains("[1] button Ilion", screen);
		Assert.DoesNotContain("[2]", screen);
		Game.Do("click Ilion");
		Assert.Equal(0, BaseManager.basedata[9].GetBaseOwner());
		// At step 14 the grant leaves flag 0 where it was.
		Assert.Equal(14, flags.GetFlag(0));
	}

	[Fact]
	public void TheFiefLineComesOnlyAtThePlayersOwnBaseWhileHeMovesToo()
	{
		Map();
		Join(3, 1);
		// With tutorials 4 to 7 seen, flag 0 at 24, the Kingdom attacking base 9 and base 10 made
		// the player's, the fief line shows only at base 10, even while he walks.
		for (int f = 4; f < 8; f++) flags.SetFlag(f, 1);
		flags.SetFlag(0, 24);
		FactionManager.factiondata[2].SetConquest(9);
		FactionManager.factiondata[1].SetDefend(9);
		BaseManager.basedata[10].SetBaseOwner(0);
		To(BaseManager.@base[9].transform.position);
		Assert.DoesNotContain("own fief", Game.Do("hold w 0.1"));
		To(BaseManager.@base[10].transform.position);
		Assert.Contains("own fief", Game.Do("hold w 0.1"));
	}
}
