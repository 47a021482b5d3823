/*
 * Plays every mode end to end through Program.Run, the same command path the console host uses,
 * and checks scene objects, texts, PlayerPrefs and printed output. xUnit makes a new instance per
 * test, so the constructor's Console redirect, prefs wipe, engine reset and fresh Register give
 * each test a clean start. Commands advance time in whole frames of 1/32 second: a wait of s
 * seconds runs ceil(s × 32) frames, and every other command runs one. The timing assertions below
 * count on this.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job played through the example's scenes and commands, on fresh prefs and engine.</summary>
public class GameTests
{
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Host.Reset();
		Scenes.Register();
	}

	/// <summary>Loads the scene and runs the frame that awakens and starts it.</summary>
	static void Load(string scene)
	{
		Application.LoadLevel(scene);
		// LoadLevel only records the index, and the first frame lays the scene at its end; the
		// second frame awakens, starts and updates it.
		Host.Frame();
		Host.Frame();
	}

	/// <summary>Runs the commands as typed at the start; returns what they printed.</summary>
	string Play(params string[] commands)
	{
		// Clearing the buffer first means the returned text holds only what these commands
		// printed.
		output.GetStringBuilder().Clear();
		foreach (var command in commands)
			Program.Run(command);
		return output.ToString();
	}

	static string[] Taps(int count) => Enumerable.Repeat("tap Circle", count).ToArray();

	static bool Shown(string name) => GameObject.Find(name) != null;

	static string Text(string name) => GameObject.Find(name).GetComponent<TextMesh>().text;

	[Theory]
	[InlineData("HighScoreMode", "acc_mainGameScene")]
	[InlineData("1PlayerMode", "acc_Level1")]
	[InlineData("2PlayerMode", "acc_mainGame_2Players")]
	public void MenuOpensModePopUpAndLoadsEachMode(string mode, string scene)
	{
		// The win tallies are set beforehand so the assertions show that loading the menu resets
		// them to 0.
		PlayerPrefs.SetInt("Player1Wins", 4);
		PlayerPrefs.SetInt("Player2Wins", 2);
		Load("acc_mainMenuScene");
		Assert.Equal(0, PlayerPrefs.GetInt("Player1Wins"));
		Assert.Equal(0, PlayerPrefs.GetInt("Player2Wins"));
		Assert.False(Shown(mode));
		Play("tap PlayGameButton");
		Assert.True(Shown(mode));
		Play("tap " + mode, "look");
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void RateButtonShowsFromThresholdOfPlaysAndOpensStoreRateLink()
	{
		// Three game scenes make three plays. After two, the rate button stays hidden; the third
		// reaches the threshold of 3 set in Scenes.Register.
		Load("acc_mainGameScene");
		Load("acc_mainGame_2Players");
		Load("acc_mainMenuScene");
		Assert.False(Shown("RateGameButton"));
		Load("acc_Level1");
		Load("acc_mainMenuScene");
		Assert.Equal(3, PlayerPrefs.GetInt("numberOfTimesPlayed"));
		Assert.Contains("OpenURL https://example.com/store/google/rate-game", Play("tap RateGameButton"));
	}

	[Fact]
	public void ExitShowsAdAndQuitsTwoSecondsLater()
	{
		Load("acc_mainMenuScene");
		// The tap runs one frame and wait 1.9 runs 61 (60.8 rounded up), so 62 frames or 1.9375 s
		// have passed, still short of two seconds. Wait 0.1 then adds 4 frames, reaching 2.0625 s.
		var said = Play("tap ExitGameButton", "wait 1.9");
		Assert.Contains("exit game tapped", said);
		Assert.Contains("ad shown", said);
		Assert.False(Application.isQuitting);
		Play("wait 0.1");
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void HighScoreRoundTimesFromFirstTapAndKeepsBestScore()
	{
		Load("acc_mainGameScene");
		Play("tap PreGamePopUp", "wait 2");
		Assert.Equal("0", Text("ScoreText"));
		Assert.Equal("Timer\n10", Text("TimerText"));
		Play(Taps(5));
		// The five tap frames plus the 314 of wait 9.8 (313.6 rounded up) stay just under ten
		// seconds from the first tap. Wait 0.1 adds 4 frames to pass it, so the next tap lands
		// after time is up and the score stays 5.
		Play("wait 9.8");
		Assert.Equal("Timer\n1", Text("TimerText"));
		Assert.False(Shown("YourScorePopUp"));
		Play("wait 0.1");
		Play(Taps(1));
		Assert.Equal("5", Text("ScoreText"));
		Assert.Equal("Timer\n0", Text("TimerText"));
		Assert.True(Shown("YourScorePopUp"));
		Assert.Equal("Your Score\n5", Text("YourScoreText"));
		Assert.Equal("Best\n5", Text("BestText"));
		Play("wait 1.8");
		Assert.False(Shown("PostGamePopUp"));
		Play("wait 0.1");
		Assert.True(Shown("PostGamePopUp"));
		Assert.False(Shown("YourScorePopUp"));

		// A lower second score leaves the best at 5.
		Play("tap PlayAgainButton", "tap PreGamePopUp");
		Assert.Equal("0", Text("ScoreText"));
		Play(Taps(2));
		Play("wait 13");
		Assert.Equal("Your Score\n2", Text("YourScoreText"));
		Assert.Equal("Best\n5", Text("BestText"));
		Play("esc", "look");
		Assert.Equal("acc_mainMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void LevelWonInTimeShowsWinPopUpAndNextGoesOnToLevelsDone()
	{
		Load("acc_Level1");
		Assert.Contains("10 times", Text("PreGamePopUpText_Levels"));
		Play("tap PreGamePopUp");
		// The tenth tap reaches the level's goal at once, and the win popup and win sound follow
		// two seconds later.
		Play(Taps(10));
		Assert.True(Shown("ThatsEnoughPopUp"));
		var said = Play("wait 2");
		Assert.Contains("sound win", said);
		Assert.True(Shown("WinGamePopUp"));
		Assert.False(Shown("LooseGamePopup"));
		Play("tap NextButton", "look");
		Assert.Equal("acc_Level2", Application.loadedLevelName);
		Assert.Contains("15 times", Text("PreGamePopUpText_Levels"));
		Play("tap PreGamePopUp");
		Play(Taps(15));
		Play("wait 2", "tap NextButton", "look");
		Assert.Contains("completed all levels", Text("LevelsDoneText"));
	}

	[Fact]
	public void LevelTimedOutShowsLosePopUpThenRetryOrLevels()
	{
		Load("acc_Level1");
		Play("tap PreGamePopUp");
		// Nine taps fall one short of the goal, so the round runs out of time. The time-up popup
		// comes first, then the lose popup and sound three seconds later.
		Play(Taps(9));
		Play("wait 10");
		Assert.True(Shown("TimeUpPopUp"));
		Assert.False(Shown("LooseGamePopup"));
		var said = Play("wait 3");
		Assert.Contains("sound loose", said);
		Assert.True(Shown("LooseGamePopup"));
		Assert.False(Shown("WinGamePopUp"));
		Play("tap RetryButton", "look");
		Assert.Equal("acc_Level1", Application.loadedLevelName);
		Assert.True(Shown("PreGamePopUp"));
		Play("tap PreGamePopUp", "tap Circle", "wait 14", "tap LevelsButton", "look");
		Assert.Equal("acc_Levels", Application.loadedLevelName);
	}

	[Fact]
	public void LevelTwoCircleMovesEachSecondWithinItsBox()
	{
		Load("acc_Level2");
		var last = GameObject.Find("Circle").transform.position;
		for (var second = 0; second < 5; second++)
		{
			Play("wait 1");
			var now = GameObject.Find("Circle").transform.position;
			Assert.NotEqual(last, now);
			Assert.InRange(now.x, -1.5f, 1.5f);
			Assert.InRange(now.y, -3.3f, 0.1f);
			last = now;
		}
	}

	[Theory]
	[InlineData("touch Circle1", "Player1WinPopUp", 1, 0)]
	[InlineData("touch Circle2", "Player2WinPopUp", 0, 1)]
	[InlineData("look", "DrawPopUp", 0, 0)]
	public void TwoPlayerRoundScoresBeganTouchesAndTalliesWinner(string lastTouch, string popUp, int player1Wins, int player2Wins)
	{
		Load("acc_mainGame_2Players");
		Play("tap PreGamePopUp", "touch Circle1 Circle2");
		// This touch is set directly because the touch command only makes Began touches. The
		// scores staying at 1 show that a Stationary touch does not score.
		Input.SetTouches(new Touch(GameObject.Find("Circle1").transform.position, TouchPhase.Stationary));
		Host.Frame();
		Assert.Equal("1", Text("Player1ScoreText"));
		Assert.Equal("1", Text("Player2ScoreText"));
		// The last touch breaks the tie; look adds no touch, leaving a 1 to 1 draw that changes
		// neither tally.
		Play(lastTouch, "wait 13");
		Assert.True(Shown(popUp));
		Assert.Equal(1, new[] { "Player1WinPopUp", "Player2WinPopUp", "DrawPopUp" }.Count(Shown));
		Assert.Equal(player1Wins, PlayerPrefs.GetInt("Player1Wins"));
		Assert.Equal(player2Wins, PlayerPrefs.GetInt("Player2Wins"));
	}

	[Fact]
	public void MoreGamesOpensChosenStorePageAndNothingForUnlistedStore()
	{
		Load("acc_mainGameScene");
		Play("tap PreGamePopUp", "tap Circle", "wait 13");
		Assert.Contains("OpenURL https://example.com/store/google/more-games", Play("tap MoreGamesButton"));
		PlayerPrefs.SetString("appstore", "unlisted");
		Assert.DoesNotContain("OpenURL", Play("tap MoreGamesButton"));
	}

	[Fact]
	public void RemoveAdsIsRefusedAndButtonStays()
	{
		Load("acc_Level1");
		Assert.Contains("purchase of removeads refused", Play("tap RemoveAdsButton"));
		Assert.Equal(0, PlayerPrefs.GetInt("playerMadeAPurchase"));
		Assert.True(Shown("RemoveAdsButton"));
	}

	[Theory]
	[InlineData("acc_mainGameScene", "tap Circle")]
	[InlineData("acc_mainGame_2Players", "touch Circle1")]
	[InlineData("acc_Level1", "tap Circle")]
	public void PurchaseOnRecordHidesRemoveAdsButton(string scene, string tap)
	{
		PlayerPrefs.SetInt("playerMadeAPurchase", 1);
		Load(scene);
		// Wait 14 outlasts the round, so the post-game buttons are up when the assertions run.
		Play("tap PreGamePopUp", tap, "wait 14");
		Assert.True(Shown("MainMenuButton"));
		Assert.False(Shown("RemoveAdsButton"));
	}

	[Fact]
	public void ScoringTapSpawnsParticlesThatGoAfterThreeTenths()
	{
		Load("acc_mainGameScene");
		// The tap's frame and the 8 frames of wait 0.25 keep the particles at 0.28 s old, under
		// three tenths of a second. Wait 0.1 adds 4 frames to pass that limit.
		Play("tap PreGamePopUp", "tap Circle", "wait 0.25");
		var particles = GameObject.Find("Particles_Tap(Clone)");
		Assert.Equal(new Vector3(0, -1, -10), particles.transform.position);
		Play("wait 0.1");
		Assert.False(Shown("Particles_Tap(Clone)"));
	}
}
