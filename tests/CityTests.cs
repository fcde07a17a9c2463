/*
 * Drives the City scene through the harness. Keys starts a new game, loads Main, sets ring, fame,
 * rank and flags, and puts the player in city 3; Load then switches to City, and Enter runs both.
 * A test that needs a raw key changed writes it between Keys and Load. Tests talk to named people,
 * click shop and tutorial buttons, and check the text shown, PlayerManager values, flags and
 * written keys. Some leave to Main to check what carried over.
 */
using UnityEngine;
using Xunit;

public class CityTests
{
	// A new game's map, changed as the test needs, then entered as event 2 enters a base: city 3,
	// held by the Emperor; the side tutorials seen.
	static void Keys(int flag0, int ring, int fame, int rank)
	{
		Game.Start();
		PlayerPrefs.SetInt("language", 1);
		Engine.Load("Main");
		Game.Do("wait 0.2");
		Player.SetRing(ring);
		Player.SetFame(fame);
		UnitManager.unitdata[0].SetUnitRank((RankType)rank);
		FlagManager flag = Game.Managers<FlagManager>();
		flag.SetFlag(0, flag0);
		// Marks these side tutorial flags as seen so they stay away; TheSideTutorialsComeOnceEach
		// clears some of them.
		foreach(int f in new int[] { 9, 10, 11, 13, 18, 19, 21 }) flag.SetFlag(f, 1);
		Player.SetInCity(3);
		Game.Managers<DataManager>().InstanceMainData();
	}

	static string Load()
	{
		Engine.Load("City");
		// Returns the screen text 0.2 seconds after the load, so callers can look for the first
		// message.
		return Game.Do("wait 0.2");
	}

	/// <summary>
	/// Defaults: no ring, no fame, rank 2.
	/// </summary>
	static string Enter(int flag0, int ring = 0, int fame = 0, int rank = 2)
	{
		Keys(flag0, ring, fame, rank);
		return Load();
	}

	static PlayerManager Player { get { return Game.Managers<PlayerManager>(); } }
	static int Flag(int id) { return Game.Managers<FlagManager>().GetFlag(id); }

	[Fact]
	public void TheOpeningStepsByItsClipAndStartsANewGame()
	{
		Game.Start();
		// Picks English and Normal from the start menu; after 1.5 seconds in Opening the first
		// text shows with no NextBtn, so it advances by itself, and 8 then 9 more seconds reach
		// Main as game 0.
		string screen = Game.Do("click startgame", "click English", "click Yes", "click Normal", "click Yes", "wait 1.5");
		Assert.Equal("Opening", Engine.SceneName);
		Assert.Contains("four nations", screen);
		Assert.DoesNotContain("NextBtn", screen);
		Assert.Contains("nameless mercenary", Game.Do("wait 8"));
		Game.Do("wait 9");
		Assert.Equal("Main", Engine.SceneName);
		Assert.Equal(0, Game.Managers<FlagManager>().nowgame);
	}

	[Fact]
	public void WalkingUpToSomeoneShowsTalkAndTalkStartsTheirEvent()
	{
		Keys(1, 0, 0, 2);
		// Flag 13 cleared, so walking up to someone brings the talk tutorial, which sets it to 1.
		PlayerPrefs.SetInt("i_flag13", 0);
		Assert.DoesNotContain("TalkBtn", Load());
		string screen = Game.Do("hold w 2.2");
		Assert.Contains("Talk Button", screen);
		Assert.Equal(1, Flag(13));
		Assert.Contains("button TalkBtn", Game.Do("click NextBtn"));
		// Talk starts the event, and flag 0 goes from 1 to 2.
		Assert.Contains("Welcome!", Game.Do("click TalkBtn"));
		Assert.Equal(2, Flag(0));
		Game.Do("click NextBtn");
		Assert.Contains("【Townsman】\n    Nice weather", Game.TalkTo("Townsman"));
		Assert.Contains("knights\n    those who have fame", Game.Do("click NextBtn"));
		Assert.Contains("button ItemBtn", Game.Do("click NextBtn"));
	}

	// A person who speaks by rank, with no lines written for a Knight.
	[Fact]
	public void SomeoneWithNoLinesForTheRankStillAnswers()
	{
		Enter(18, 0, 0, 3);
		// At rank 3 with isSimple cleared, the townsman must still produce a line, the one with
		// the ellipsis.
		Scenes.Get<CityAlgo>(GameObject.Find("Townsman")).isSimple = false;
		Assert.Contains("【Townsman】\n    …", Game.TalkTo("Townsman"));
	}

	[Fact]
	public void EasingTheStickBackFromARunStandsStill()
	{
		Enter(18);
		PlayerControll_City control = Scenes.Get<PlayerControll_City>(GameObject.Find("Player_City"));
		control.moveJoystick.position = new Vector2(0, 1);
		Game.Do("wait 0.2");
		// The run animation must be on at full push, and idle at half push.
		Assert.True(control.animation["run"].enabled);
		control.moveJoystick.position = new Vector2(0, 0.5f);
		Game.Do("wait 0.2");
		Assert.True(control.animation["idle"].enabled);
	}

	[Fact]
	public void TheShopsRaiseAStatForItsPrice()
	{
		// 100 ring; each purchase is followed by a check of the stat it raises.
		Enter(13, 100);
		Assert.Contains("Fame 0  Ring 100  Army 2/10", Game.Do("click ItemBtn"));
		Assert.Contains("Goal: ", Game.Do("click NextBtn", "click NextBtn", "click NextBtn", "click NextBtn"));
		Game.Do("click NextBtn");
		Game.TalkTo("Midia");
		Game.Do("click Bunny suit", "click NextBtn");
		Assert.Equal(3, Player.GetMidia());
		Game.TalkTo("Weapon");
		Assert.Contains("Improved! (101)", Game.Do("click Attack (1 ring)"));
		Assert.Equal(1, Player.GetAttack());
		Assert.Equal(99, Player.GetRing());
		Game.Do("click NextBtn");
		Game.TalkTo("Armor");
		Game.Do("click Medea's armor", "click Medea's HP", "click NextBtn");
		Assert.Equal(1, Player.GetMHP());
		Game.TalkTo("Horse");
		Game.Do("click Speed", "click NextBtn");
		Assert.Equal(1, Player.GetSpeed());
		Game.TalkTo("School");
		Game.Do("click Heal (10 ring)", "click NextBtn");
		Assert.Equal(2, Player.GetHeal());
		// 13 ring spent: 1 for Attack, 10 for Heal and 2 over the other three buys.
		Assert.Equal(87, Player.GetRing());
	}

	[Fact]
	public void ABuyWithTooLittleRingIsRefused()
	{
		Enter(13, 5);
		Game.TalkTo("School");
		// At 5 ring the 10 ring Heal is refused, and neither the heal stat nor the ring changes.
		Assert.Contains("Not enough ring (10 ring)", Game.Do("click Heal"));
		Assert.Equal(1, Player.GetHeal());
		Assert.Equal(5, Player.GetRing());
	}

	[Fact]
	public void BarArmyMinisterDiplomatAndUltShopsDoTheirWork()
	{
		Keys(13, 1000, 0, 5);
		// Unit 0 moves to faction 2, and factions 1 and 2 are set to relation 2 each way, shown as
		// War.
		PlayerPrefs.SetInt("i_unitdata0_UnitFaction", 2);
		PlayerPrefs.SetInt("i_factiondata1_FactionRelation2", 2);
		PlayerPrefs.SetInt("i_factiondata2_FactionRelation1", 2);
		Load();
		Game.TalkTo("Bar");
		Assert.Contains("army 10/10", Game.Do("click Up to the max (80 ring)"));
		Assert.Equal(10, PlayerPrefs.GetInt("i_unitdata0_Army"));
		Game.Do("click NextBtn");
		Game.TalkTo("Army");
		Game.Do("click Max army +10 (100 ring)", "click NextBtn");
		Assert.Equal(20, Player.GetMaxArmyStatus());
		Assert.Equal(20, PlayerPrefs.GetInt("i_unitdata0_MaxArmy"));
		Game.TalkTo("Minister");
		Assert.Contains("Defeat some Dardanian Empire", Game.Do("click Defeat enemies"));
		Assert.Equal(0, PlayerPrefs.GetInt("i_playerdata_quest"));
		Assert.Equal(1, PlayerPrefs.GetInt("i_playerdata_questtarget"));
		Assert.Equal(10, PlayerPrefs.GetInt("i_playerdata_questorder"));
		Game.Do("click NextBtn");
		Assert.Contains("Finish your current quest first", Game.TalkTo("Minister"));
		Game.Do("click NextBtn");
		Assert.Contains("Kingdom of Freesian : War", Game.TalkTo("Diplomat"));
		Assert.Contains("Dardanian Empire : Peace", Game.Do("click Make peace"));
		// Making peace sets the relation to 1 in both directions.
		Assert.Equal(1, PlayerPrefs.GetInt("i_factiondata2_FactionRelation1"));
		Assert.Equal(1, PlayerPrefs.GetInt("i_factiondata1_FactionRelation2"));
		Game.Do("click NextBtn");
		Game.TalkTo("UltHol");
		Game.Do("click Sentinel", "click NextBtn");
		Game.TalkTo("UltHol");
		// The second Sentinel shows 2 carried; once 5 are carried, the next is refused.
		Assert.Contains("Ult: Sentinel  ×  2", Game.Do("click Sentinel"));
		Assert.Equal(8, Player.GetUlt());
		Game.Do("click NextBtn");
		Player.SetUltNum(5);
		Game.TalkTo("UltHol");
		Assert.Contains("cannot carry any more", Game.Do("click Sentinel"));
		// 620 left: 80 at the bar, 100 for max army and 100 for each of two Sentinels.
		Assert.Equal(1000 - 80 - 100 - 100 - 100, Player.GetRing());
	}

	// A King of the Empire who holds Abydos names a lord at a minister, then grants it at its own.
	[Fact]
	public void AKingGrantsACastleToALordThroughTheMinister()
	{
		Keys(29, 0, 0, 5);
		// Rank 5 in faction 1, with base 3 held by unit 0.
		PlayerPrefs.SetInt("i_unitdata0_UnitFaction", 1);
		PlayerPrefs.SetInt("i_basedata3_BaseOwner", 0);
		Load();
		Game.TalkTo("Minister");
		Assert.Contains("[4] button Anchises", Game.Do("click Grant a castle"));
		Assert.Contains("castle you want to grant Assarakos", Game.Do("click Assarakos"));
		Game.Do("click NextBtn");
		Assert.Contains("Abydos is granted\n    to Assarakos", Game.TalkTo("Minister"));
		Assert.Equal(-1, Player.GetQuest());
		Game.Do("click NextBtn");
		Game.TalkTo("Minister");
		// Naming Kapys takes a new quest, so the Minister turns the next talk away.
		Game.Do("click Grant a castle", "click Kapys", "click NextBtn");
		Assert.Contains("Finish your current quest first", Game.TalkTo("Minister"));
		Game.Do("click NextBtn", "click ExitBtn", "click Leave", "wait 1.2");
		// After leaving, base 3 must belong to owner 3, as set by the first grant.
		Assert.Equal(3, BaseManager.basedata[3].GetBaseOwner());
	}

	// With every lord of his nation dead, a King is offered no lord and takes no quest.
	[Fact]
	public void AKingWithNoLivingLordGrantsNoCastle()
	{
		Keys(29, 0, 0, 5);
		PlayerPrefs.SetInt("i_unitdata0_UnitFaction", 1);
		PlayerPrefs.SetInt("i_basedata3_BaseOwner", 0);
		// Units 2 to 5 are marked dead, so no lord is offered, no quest taken and base 3 stays
		// with unit 0.
		for (int i = 2; i < 6; i++) PlayerPrefs.SetInt("i_unitdata" + i + "_IsAlive", 0);
		Load();
		Game.TalkTo("Minister");
		Assert.Contains("There is no such quest now", Game.Do("click Grant a castle"));
		Assert.Equal(-1, Player.GetQuest());
		Assert.Equal(0, PlayerPrefs.GetInt("i_basedata3_BaseOwner"));
	}

	[Fact]
	public void TheCastleKnightsAMercenaryWithFameAtItsStep()
	{
		// Step 14 with fame 120 brings knighthood: rank 3, faction 1, pay equal to the fame,
		// ReadyForWar, and flag 0 at 16, then 17 after the next message.
		Enter(14, 0, 120);
		Game.Do("click NextBtn");
		Assert.Contains("knighted by\n    the Dardanian Empire", Game.TalkTo("Castle"));
		Assert.Equal(3, PlayerPrefs.GetInt("i_unitdata0_UnitRank"));
		Assert.Equal(1, PlayerPrefs.GetInt("i_unitdata0_UnitFaction"));
		Assert.Equal(120, Player.GetPay());
		Assert.Equal((int)ProgressType.ReadyForWar, Player.GetProgress());
		Assert.Equal(16, Flag(0));
		Assert.Contains("Congratulations", Game.Do("click NextBtn", "wait 0.1"));
		Assert.Equal(17, Flag(0));
	}

	[Fact]
	public void TheCastleRefusesARankBelowItsFameOrStep()
	{
		// Fame 99 at step 14 is refused; 500 at step 21 from rank 3 makes a Lord, rank 4; 2000 at
		// step 23 from rank 4 is refused and the rank stays 4.
		Enter(14, 0, 99);
		Game.Do("click NextBtn");
		Assert.Contains("more fame", Game.TalkTo("Castle"));
		Enter(21, 0, 500, 3);
		Game.Do("click NextBtn");
		Assert.Contains("made a Lord", Game.TalkTo("Castle"));
		Assert.Equal(4, PlayerPrefs.GetInt("i_unitdata0_UnitRank"));
		Enter(23, 0, 2000, 4);
		Assert.Contains("more fame", Game.TalkTo("Castle"));
		Assert.Equal(4, PlayerPrefs.GetInt("i_unitdata0_UnitRank"));
	}

	[Fact]
	public void OutRebuildsMainWithWhatTheCityChanged()
	{
		Keys(14, 100, 150, 2);
		// The Main position before entering is kept to compare after leaving.
		Vector3 left = GameObject.FindGameObjectWithTag("Player").transform.position;
		Load();
		Game.Do("click NextBtn");
		Game.TalkTo("Weapon");
		// Stay keeps the player in City.
		Game.Do("click Attack", "click NextBtn", "click ExitBtn", "click Stay");
		Assert.Equal("City", Engine.SceneName);
		Game.TalkTo("Castle");
		Game.Do("click NextBtn", "wait 0.1", "click NextBtn");
		Game.TalkTo("Bar");
		Game.Do("click Up to the max", "click NextBtn");
		Game.TalkTo("Minister");
		Game.Do("click Defeat enemies", "click NextBtn", "click ExitBtn", "click Leave", "wait 1.2");
		Assert.Equal("Main", Engine.SceneName);
		Assert.Equal(2, PlayerPrefs.GetInt("i_StartMain"));
		// 100 - 1 - 80 = 19 ring after Attack and the bar.
		Assert.Equal(100 - 1 - 80, Player.GetRing());
		Assert.Equal(1, Player.GetAttack());
		Assert.Equal(0, Player.GetQuest());
		Assert.Equal(RankType.Knight, UnitManager.unitdata[0].GetUnitRank());
		Assert.Equal(FactionType.Empire, UnitManager.unitdata[0].GetUnitFaction());
		Assert.Equal(10, UnitManager.unitdata[0].GetArmy());
		// Flag 0 goes from 14 to 18 through knighting and its messages.
		Assert.Equal(18, Game.Managers<FlagManager>().GetFlag(0));
		Assert.Equal(left, GameObject.FindGameObjectWithTag("Player").transform.position);
	}

	[Fact]
	public void TheRankHintsComeOncePerVisit()
	{
		Keys(21, 0, 0, 3);
		// Flag 12 is set, yet the hint shows on each load.
		PlayerPrefs.SetInt("i_flag12", 1);
		Assert.Contains("fame reaches 500", Load());
		Assert.Equal(1, Flag(12));
		Assert.Contains("button ItemBtn", Game.Do("click NextBtn", "wait 0.5"));
		Game.Do("click ExitBtn", "click Leave", "wait 1.2");
		Assert.Contains("fame reaches 500", Load());
	}

	[Fact]
	public void TheSideTutorialsComeOnceEach()
	{
		Keys(24, 0, 0, 4);
		// Flags 9, 10, 11 and 21 are cleared, and base 3 is owned by unit 0, so the own-city
		// tutorial comes first and sets flag 9.
		foreach(int f in new int[] { 9, 10, 11, 21 }) PlayerPrefs.SetInt("i_flag" + f, 0);
		PlayerPrefs.SetInt("i_basedata3_BaseOwner", 0);
		Assert.Contains("your own city", Load());
		Assert.Equal(1, Flag(9));
		Game.Do("click NextBtn");
		Assert.Contains("I give quests", Game.TalkTo("Minister"));
		Game.Do("click NextBtn");
		// The second talk skips the tutorial and offers a quest.
		Assert.Contains("Will you take a quest", Game.TalkTo("Minister"));
		Game.Do("click Leave");
		Assert.Contains("Pay ring to raise", Game.TalkTo("Army"));
		Assert.Equal(1, Flag(11));
		// A second Keys at rank 2, step 14, with flag 21 cleared, shows the ult shop tutorial,
		// then the fame hint, and sets flag 21.
		Keys(14, 0, 0, 2);
		PlayerPrefs.SetInt("i_flag21", 0);
		Assert.Contains("Ult shops sell", Load());
		Assert.Contains("fame reaches 100", Game.Do("click NextBtn", "wait 0.1"));
		Assert.Contains("button ItemBtn", Game.Do("click NextBtn", "wait 0.1"));
		Assert.Equal(1, Flag(21));
	}

}
