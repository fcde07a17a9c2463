using UnityEngine;
using Xunit;

// The story: flag0 (FlagManager flag 0) walked from 0 to 30 through the scenes as the program builds
// them, each step raised by the condition its trigger tests.
public class StoryTests
{
	static int Step() { return Game.Managers<FlagManager>().GetFlag(0); }
	static PlayerManager Player() { return Game.Managers<PlayerManager>(); }
	static void To(Vector3 p) { UnitManager.unit[0].transform.position = p; }

	// The step's line shows with flag0 moved on; after Next the line does not come back.
	static string Once(string screen, string line, int next)
	{
		Assert.Contains(line, screen);
		Assert.Equal(next, Step());
		// Next, then a wait, so any event that follows has time to show.
		screen = Game.Do("click NextBtn", "wait 0.3");
		Assert.DoesNotContain(line, screen);
		return screen;
	}

	// Into a city through its Enter button (event 2), and out again.
	static string City(int b)
	{
		To(BaseManager.@base[b].transform.position);
		Game.Do("wait 0.1", "click EnterBtn");
		Assert.Equal("City", Engine.SceneName);
		return Game.Do("wait 0.3");
	}

	static string Out()
	{
		// Leave, then 1.2 s for the load back to the map.
		Game.Do("click ExitBtn", "click Leave", "wait 1.2");
		Assert.Equal("Main", Engine.SceneName);
		return Game.Do("wait 0.3");
	}

	// The battle of a raid: its tutorial (the step) read through, then won; back on the map.
	static string Battle(string line, int clicks, int next)
	{
		Game.Do("wait 2.5");
		Assert.Equal("Battle", Engine.SceneName);
		Assert.Contains(line, Game.Do("wait 0.5"));
		// The tutorial takes this many clicks to read through.
		for(int i = 0; i < clicks; i++) Game.Do("click NextBtn");
		Assert.Equal(next, Step());
		Assert.DoesNotContain(line, Game.Do("wait 0.3"));
		// Zeroing eknightsum lets the battle end in a win within the following 5.5 s wait.
		Game.Managers<PlayerBattleManager>().eknightsum = 0;
		Game.Do("wait 5.5");
		Assert.Equal("Main", Engine.SceneName);
		return Game.Do("wait 0.3");
	}

	[Fact]
	public void TheStoryWalksFlag0From0To30OnceEachStep()
	{
		Game.Start();
		PlayerPrefs.SetInt("language", 1);
		Engine.Load("Main");
		Once(Game.Do("wait 0.2"), "enter the city nearby", 1);
		// Side tutorials that would break in, seen: the nation's attack and defence and their sieges
		// (from the war on; they come before the fief and goal lines), the player's own city (before
		// the ending) and the ult shops (before the knighthood hint).
		foreach(int f in new int[] { 4, 5, 6, 7, 9, 21 }) Game.Managers<FlagManager>().SetFlag(f, 1);

		// Lindos, the city nearby: how to talk, the guide twice, Midia, the bar, Midia again.
		City(0);
		// Standing by the guide shows the Talk tutorial; Next marks flag 13 as seen.
		GameObject.Find("Player_City").transform.position = Scenes.CityPlace("Guide") * 0.85f;
		Assert.Contains("Talk Button", Game.Do("wait 0.1"));
		Game.Do("click NextBtn");
		Assert.Equal(1, Game.Managers<FlagManager>().GetFlag(13));
		Once(Game.TalkTo("Guide"), "Welcome!", 2);
		string screen = Once(Game.TalkTo("Guide"), "The bar hires soldiers", 3);
		Once(screen, "talk to me", 4);
		Assert.Contains("hire some at the bar", Game.TalkTo("Midia"));
		Game.Do("click NextBtn");
		Assert.Equal(4, Step());
		Once(Game.TalkTo("Bar"), "Soldiers from the bar joined you", 5);
		// The bar brought the army up to 10.
		Assert.Equal(10, PlayerPrefs.GetInt("i_unitdata0_Army"));
		Once(Game.TalkTo("Midia"), "Let's go out", 6);

		// The raid: still at the city's gate, where Enter shows, event 11 comes at once and raids the
		// nearest den; the battle's tutorial; won, back to the city and the map's lessons.
		screen = Once(Out(), "raid the bandits' den", 7);
		// The raid line follows on the same screen and moves the step on once more.
		Assert.Contains("We'll raid the nearest bandits' den!", screen);
		Assert.Equal(8, Step());
		Game.Do("click NextBtn");
		Assert.Equal(3, PlayerPrefs.GetInt("i_BattleType"));
		screen = Once(Battle("almost time for battle", 12, 9), "We won", 10);
		Assert.Contains("You won the battle!", screen);
		Game.Do("click NextBtn");
		Once(City(0), "spend the ring we won", 11);
		Once(Out(), "Press the Map button", 12);
		Once(City(0), "People are talking about you", 13);
		Once(Out(), "become a knight", 14);

		// Knight at Abydos, a city of the Empire (whose lords come first for castles), with fame 100;
		// the horse lesson on the map and in the next raid's battle; the war.
		Player().SetFame(120);
		// Fame 120 is past the 100 needed for knighthood.
		Assert.Contains("fame reaches 100", City(3));
		Game.Do("click NextBtn");
		Once(Once(Game.TalkTo("Castle"), "knighted by", 16), "Congratulations,\n    my Knight", 17);
		Once(Out(), "on horseback", 18);
		To(BaseManager.IB[0].transform.position);
		Assert.Contains("You raid the", Game.Do("wait 0.1", "click EnterBtn"));
		Once(Battle("ride a horse", 4, 19), "The war has begun!", 20);
		Game.Do("click NextBtn");

		// Lord with fame 500; at 11 o'clock the king grants a castle, the fief line there; King with
		// fame 1000; the goal line.
		Player().SetFame(600);
		Assert.Contains("salary is now 600", Game.Do("wait 0.3"));
		Game.Do("click NextBtn");
		screen = Once(City(3), "win glory and become a Lord", 21);
		Assert.Contains("fame reaches 500", screen);
		Game.Do("click NextBtn");
		Once(Once(Game.TalkTo("Castle"), "made a Lord", 22), "Congratulations,\n    my Lord", 23);
		Out();
		Player().SetHour(11);
		Assert.Contains("I grant you a castle", Game.Do("wait 0.3"));
		// Choosing a castle ends the offer.
		Assert.DoesNotContain("I grant you", Game.Do("click Ilion", "wait 0.3"));
		Assert.Equal(24, Step());
		Assert.Equal(0, BaseManager.basedata[9].GetBaseOwner());
		To(BaseManager.@base[9].transform.position);
		Assert.Contains("This is your own fief", Game.Do("wait 0.3"));
		Assert.DoesNotContain("own fief", Game.Do("click NextBtn", "wait 0.3"));
		Assert.Equal(1, Game.Managers<FlagManager>().GetFlag(8));
		Player().SetFame(1200);
		screen = Once(City(3), "Lord with a castle now", 25);
		Assert.Contains("fame reaches 1000", screen);
		Game.Do("click NextBtn");
		Once(Once(Game.TalkTo("Castle"), "crowned King", 27), "Congratulations,\n    my King", 28);
		Assert.Contains("Goal: take every base", Once(Out(), "You are the king now", 29));
		Assert.DoesNotContain("Goal", Game.Do("click NextBtn", "wait 0.3"));
		Assert.Equal(1, Game.Managers<FlagManager>().GetFlag(20));

		// Every base but Zakros the nation's, and Zakros's garrison nearly gone under an Empire
		// siege: within the hour it falls, the continent is united, and the city shows the ending.
		for(int b = 0; b < 24; b++) BaseManager.basedata[b].SetBaseOwner(0);
		Game.Managers<BattleManager>().StartBattle(2, 24, true);
		// A garrison of 1 falls within the hour the next line forces.
		BaseManager.basedata[24].SetArmy(1);
		Player().SetHour(13);
		Game.Do("wait 0.5");
		Assert.Contains("Zakros has fallen to", Game.Managers<GUIManager>().GetFullLog());
		Assert.Equal(30, Step());
		Assert.Contains("continent is united", City(3));
		Game.Do("click NextBtn", "click NextBtn", "wait 1.2");
		Assert.Equal("Title", Engine.SceneName);
	}
}
