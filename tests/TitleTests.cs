/*
 * Drives the title screen through text commands passed to Game.Do, then checks the text it
 * returns, the PlayerPrefs keys written and Engine.SceneName. Each test calls Game.Start first,
 * and a timed wait lets a pending scene change finish.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void NewGameWritesTheChoicesAndRequestsTheOpening()
	{
		Game.Start();
		Assert.Contains("button startgame", Host.Screen());
		// Each answer is followed by its own confirmation; the 1.5 second wait gives the requested
		// Opening scene time to load.
		Game.Do("click startgame", "click English", "click Yes", "click Very Hard", "click Yes", "wait 1.5");
		Assert.Equal(1, PlayerPrefs.GetInt("language"));
		Assert.Equal(2, PlayerPrefs.GetInt("difficulty"));
		Assert.Equal(0, PlayerPrefs.GetInt("i_StartMain"));
		Assert.Equal("Opening", Engine.SceneName);
	}

	[Fact]
	public void NoAtAConfirmationGoesBackAStep()
	{
		Game.Start();
		// Successive Do calls continue from the screen the previous call left, so the second call
		// starts back at the language question.
		Assert.Contains("Select your language", Game.Do("click startgame", "click English", "click No"));
		Assert.Contains("Select the difficulty", Game.Do("click English", "click Yes", "click Normal", "click No"));
	}

	[Fact]
	public void ALanguageChosenInTheSceneSkipsTheLanguageQuestion()
	{
		Game.Start();
		Engine.Load("Title");
		// The flag is set on the freshly loaded Title manager before startgame is clicked.
		Game.Managers<TitleManager>().isEldaNia_EN = true;
		Assert.Contains("Select the difficulty", Game.Do("click startgame"));
		Assert.Equal(1, PlayerPrefs.GetInt("language"));
	}

	[Fact]
	public void AWaitOrHoldWithoutANumberShowsTheCommands()
	{
		Game.Start();
		// A wait with no number and a hold with non-numeric arguments both return the command help
		// instead of acting.
		Assert.StartsWith("commands:", Game.Do("wait"));
		Assert.StartsWith("commands:", Game.Do("hold w x"));
		Assert.Contains("button startgame", Game.Do("wait 0.1"));
	}

	[Fact]
	public void ContinueWithoutASaveStaysOnTheTitle()
	{
		Game.Start();
		Assert.Contains("button startgame", Game.Do("click continue", "wait 1.5"));
		Assert.Equal("Title", Engine.SceneName);
		// Continue stays on Title until the Saved key is 1.
		PlayerPrefs.SetInt("Saved", 1);
		Game.Do("click continue", "wait 1.5");
		Assert.Equal("Main", Engine.SceneName);
		Assert.Equal("Main", Engine.SceneName);
	}

	[Fact]
	public void OptionsWriteEachKeyAndShowTheCurrentValue()
	{
		Game.Start();
		Game.Do("click option", "click Vibration & Sound", "click Vibration", "click Off", "click Next");
		Assert.Equal(1, PlayerPrefs.GetInt("vibration"));
		// The Current line reflects the value just stored for Sound.
		Assert.Contains("Current : オフ/Off", Game.Do("click Vibration & Sound", "click Sound", "click Off", "click Next", "click Vibration & Sound", "click Sound"));
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Game.Do("click On", "click Next", "click Game", "click Max battle size", "click 4", "click Next");
		// Choice 4 is stored as 60, not as 4.
		Assert.Equal(60, PlayerPrefs.GetInt("battlesize"));
		Game.Do("click Game", "click Difficulty", "click Hard", "click Next");
		Assert.Equal(1, PlayerPrefs.GetInt("difficulty"));
		Game.Do("click Graphics", "click Simple Field", "click On");
		Assert.Equal(1, PlayerPrefs.GetInt("field"));
		Assert.Contains("button startgame", Game.Do("click Next", "click Finish"));
	}
}
