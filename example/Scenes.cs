/*
 * Builds each scene of the build by hand, with the objects, tags, colliders and inspector values
 * an editor would save. Register runs once before any frame. It makes the objects that survive
 * scene loads, registers the tap prefab, and adds seven scenes whose index is their order of
 * AddScene. Each scene's action runs when Application.LoadPending lays it, after the previous
 * scene's non-persistent root objects are gone. The scene methods build on Lay, Button and Text
 * and fill the game scripts' fields directly; Host.Frame awakens behaviours in the order they were
 * added, so a scene's game script wakes before the popups laid after it.
 */
using System;
using UnityEngine;

/// <summary>
/// The build's scenes, laid as the editor would: the objects, names, tags, colliders and inspector
/// values that the scripts look up. Buttons sit apart, so a click at one hits only it.
/// </summary>
public static class Scenes
{
	/// <summary>Creates the persistent objects and the tap prefab, and adds the scenes in build order.</summary>
	public static void Register()
	{
		// Marked persistent, these objects and their Ads and Billing behaviours are skipped by
		// every scene load, so they are laid and awakened once per run.
		Persistent("ChartboostPersistentObject").AddComponent<Ads>();
		Persistent("IAPPersistentObject").AddComponent<Billing>();
		// The fields are set before the first frame, so the Awake that copies them into
		// PlayerPrefs sees these values; the fields not set here stay null.
		var settings = Persistent("StoreSettings").AddComponent<StoreSettings>();
		settings.appstore = AppStores.google;
		settings.moreGamesPage_googlePlay = "https://example.com/store/google/more-games";
		settings.rateGameLink_googlePlay = "https://example.com/store/google/rate-game";
		settings.numberOfTimesNeededToPlayForRateGameToAppear = 3;
		// Making the GameObject puts it in the live scene, so Resources.Add takes it out again,
		// behaviour and all. The prefab then never updates, GameObject.Find never sees it, and it
		// can be reached only through Resources.Load under this name.
		var particles = new GameObject("Particles_Tap");
		particles.AddComponent<ParticleDestroyScript>();
		Resources.Add("Particles_Tap", particles);

		// The index is the build order: Program starts with LoadLevel(0), so the main menu has to
		// stay first.
		Application.AddScene("acc_mainMenuScene", MainMenuScene);
		Application.AddScene("acc_mainGameScene", HighScoreScene);
		Application.AddScene("acc_mainGame_2Players", TwoPlayersScene);
		Application.AddScene("acc_Levels", () => { });
		Application.AddScene("acc_Level1", () => LevelScene(10, false));
		Application.AddScene("acc_Level2", () => LevelScene(15, true));
		Application.AddScene("acc_levelsDone", () => { LaySounds(); Text("LevelsDoneText", 0, 0).gameObject.AddComponent<LevelsDoneText>(); });
	}

	static GameObject Persistent(string name)
	{
		var persistent = new GameObject(name);
		UnityEngine.Object.DontDestroyOnLoad(persistent);
		return persistent;
	}

	/// <summary>
	/// A null parent makes a root object, which the next scene load removes along with its
	/// children. A child is active only while its parent is, so hiding a popup also hides its
	/// buttons from Find and from hit tests.
	/// </summary>
	static GameObject Lay(string name, float x, float y, GameObject parent = null)
	{
		var laid = new GameObject(name);
		laid.transform.position = new Vector3(x, y, 0);
		laid.transform.parent = parent?.transform;
		return laid;
	}

	/// <summary>
	/// The collider is a box of side size centred on the button, so with size 2 a click counts
	/// within 1 unit of the centre on each axis.
	/// </summary>
	static GameObject Button(string name, float x, float y, GameObject parent = null, float size = 1)
	{
		var button = Lay(name, x, y, parent);
		button.AddComponent<Collider2D>().size = new Vector2(size, size);
		return button;
	}

	static TextMesh Text(string name, float x, float y, GameObject parent = null) => Lay(name, x, y, parent).AddComponent<TextMesh>();

	/// <summary>
	/// Each AudioSource sits on a child named for its sound, and the stub's Play logs "sound " plus
	/// that name, which the tests match.
	/// </summary>
	static Sounds LaySounds()
	{
		var sounds = Lay("Sounds", 0, 0).AddComponent<Sounds>();
		sounds.touch = Lay("touch", 0, 0, sounds.gameObject).AddComponent<AudioSource>();
		sounds.tap = Lay("tap", 0, 0, sounds.gameObject).AddComponent<AudioSource>();
		sounds.win = Lay("win", 0, 0, sounds.gameObject).AddComponent<AudioSource>();
		sounds.loose = Lay("loose", 0, 0, sounds.gameObject).AddComponent<AudioSource>();
		return sounds;
	}

	/// <summary>The ready popup with its text script; laid after the game script's object.</summary>
	static GameObject PreGamePopUp<TReady, TText>(string text) where TReady : MonoBehaviour, new() where TText : MonoBehaviour, new()
	{
		var popUp = Lay("PreGamePopUp", 0, 0);
		popUp.AddComponent<TReady>();
		Text(text, 0, 0, popUp).gameObject.AddComponent<TText>();
		return popUp;
	}

	static void MainMenuScene()
	{
		LaySounds();
		var menu = Lay("MainMenu", 0, 0).AddComponent<MainMenu>();
		Button("PlayGameButton", 0, 2);
		menu.rateGameButton = Button("RateGameButton", 0, 0);
		menu.exitGameButton = Button("ExitGameButton", 0, -2);
		menu.PlayPopUp = Lay("PlayPopUp", 3, 0);
		Button("HighScoreMode", 3, 2, menu.PlayPopUp);
		Button("1PlayerMode", 3, 0, menu.PlayPopUp);
		Button("2PlayerMode", 3, -2, menu.PlayPopUp);
		// The mode buttons are children of PlayPopUp, so they stay hidden and untappable until the
		// menu script activates it.
		menu.PlayPopUp.SetActive(false);
	}

	static void HighScoreScene()
	{
		LaySounds();
		var game = Lay("MainGame", 0, 0).AddComponent<MainGame>();
		Button("Circle", 0, -1, null, 2).tag = "Player";
		game.scoreInGame3DText = Text("ScoreText", 0, 3);
		game.timer3DText = Text("TimerText", 2, 3);
		game.bestScoreGUI3DText = Text("BestText", -2, 3);
		game.yourScoreGUI3DText = Text("YourScoreText", 0, 4);
		game.PreGamePopUp = PreGamePopUp<ReadyPopupScript, PreGamePopUpText>("PreGamePopUpText");
		game.YourScorePopUp = Lay("YourScorePopUp", 0, 0);
		game.PostGamePopUp = Lay("PostGamePopUp", 3, 0);
		Button("PlayAgainButton", 3, 1, game.PostGamePopUp);
		Button("MoreGamesButton", 3, 0, game.PostGamePopUp);
		Button("MainMenuButton", 3, -1, game.PostGamePopUp);
		game.removeAdsButton = Button("RemoveAdsButton", 3, -2, game.PostGamePopUp);
	}

	static void TwoPlayersScene()
	{
		LaySounds();
		var game = Lay("MainGame_2Players", 0, 0).AddComponent<MainGame_2Players>();
		Button("Circle1", -2, -1, null, 2);
		Button("Circle2", 2, -1, null, 2);
		game.player1Score3DText = Text("Player1ScoreText", -2, 1);
		game.player2Score3DText = Text("Player2ScoreText", 2, 1);
		game.Player1Wins3DText = Text("Player1WinsText", -2, 3);
		game.Player2Wins3DText = Text("Player2WinsText", 2, 3);
		game.timer3DText = Text("TimerText", 0, 3);
		game.PreGamePopUp = PreGamePopUp<ReadyPopupScript_2Player, PreGamePopUpText_2Player>("PreGamePopUpText_2Player");
		game.TimeUpPopUp = Lay("TimeUpPopUp", 0, 0);
		game.Player1WinPopUp = Lay("Player1WinPopUp", 0, 0);
		game.Player2WinPopUp = Lay("Player2WinPopUp", 0, 0);
		game.DrawPopUp = Lay("DrawPopUp", 0, 0);
		game.PostGamePopUp = Lay("PostGamePopUp", 0, 5);
		Button("PlayAgainButton", -3, 5, game.PostGamePopUp);
		Button("MoreGamesButton", -1, 5, game.PostGamePopUp);
		Button("MainMenuButton", 1, 5, game.PostGamePopUp);
		game.removeAdsButton = Button("RemoveAdsButton", 3, 5, game.PostGamePopUp);
	}

	static void LevelScene(int tapsNeeded, bool moving)
	{
		LaySounds();
		var game = Lay("MainGame", 0, 0).AddComponent<MainGame_Levels>();
		// The level script starts with its score set to the taps needed, 10 or 15, which the tests
		// find in the ready popup's text.
		game.scoreInGame = tapsNeeded;
		var circle = Button("Circle", 0, -1);
		circle.tag = "Player";
		if (moving)
			circle.AddComponent<playerRandomMovement>();
		game.scoreInGame3DText = Text("ScoreText", 0, 3);
		game.timer3DText = Text("TimerText", 2, 3);
		game.PreGamePopUp = PreGamePopUp<ReadyPopupScript, PreGamePopUpText_Levels>("PreGamePopUpText_Levels");
		game.TimeUpPopUp = Lay("TimeUpPopUp", 0, 0);
		game.ThatsEnoughPopUp = Lay("ThatsEnoughPopUp", 0, 0);
		game.WinGamePopUp = Lay("WinGamePopUp", 3, 0);
		Button("NextButton", 3, 1, game.WinGamePopUp);
		Button("MainMenuButton", 3, -1, game.WinGamePopUp);
		Button("MoreGamesButton", 3, 0, game.WinGamePopUp);
		game.LooseGamePopup = Lay("LooseGamePopup", 4, 0);
		Button("RetryButton", 4, 1, game.LooseGamePopup);
		Button("LevelsButton", 4, 0, game.LooseGamePopup);
		Button("MainMenuButton", 3, -1, game.LooseGamePopup);
		// Laid at the root rather than in a popup, this button is active from the moment the level
		// loads.
		game.removeAdsButton = Button("RemoveAdsButton", 4, 3);
	}
}
