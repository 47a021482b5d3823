/*
 * Runs a single-player timed tapping round in which each tap on an object tagged Player adds a
 * point, and the first such tap starts the countdown. Update polls the mouse each frame, raycasts
 * the press into 2D colliders and sends the hit, by tag or object name, to scoring, a scene load,
 * a store link or a purchase request. UpdateTime, once scheduled, lowers givenTimeInGame each
 * second. When Update sees it reach zero, it starts GameOver, which saves a new best score to
 * PlayerPrefs and after two seconds shows the post-game popup. The three private flags make the
 * timer start and the game-over sequence each run once per scene load.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MainGame : MonoBehaviour
{
	public int scoreInGame;
	public 	TextMesh scoreInGame3DText;
	public 	TextMesh bestScore3DText;
	public 	TextMesh timer3DText;
	public 	TextMesh bestScoreGUI3DText;
	public 	TextMesh yourScoreGUI3DText;
	public 	GameObject PostGamePopUp;
	public 	GameObject PreGamePopUp;
	public 	GameObject YourScorePopUp;
	public 	GameObject removeAdsButton;
	public 	GameObject tapParticles;
	/// <summary>
	/// Set by the first scoring tap and read by Update to start the countdown.
	/// </summary>
	private	bool tappedForFirstTime;
	private	bool timerStarted;
	/// <summary>
	/// Stops Update from starting GameOver again on later frames while the time stays at zero.
	/// </summary>
	private	bool gameOver;
	/// <summary>
	/// Seconds left in the round, which also seeds the timer text in Start; only UpdateTime lowers
	/// it, and never below zero.
	/// </summary>
	public int givenTimeInGame= 10;
	public 	GameObject player;
	public 	Sounds sounds;

	/// <summary>
	/// Awake runs before Start, so the popups are in their pre-game state before any text is
	/// written. The Find calls replace whatever Sounds and player were set to in the inspector.
	/// </summary>
	public void Awake()
	{
		if (PlayerPrefs.GetInt("playerMadeAPurchase") == 1)
		{
			removeAdsButton.SetActive(false);
		}
		PreGamePopUp.SetActive(true);
		PostGamePopUp.SetActive(false);
		YourScorePopUp.SetActive(false);
		sounds = GameObject.Find("Sounds").GetComponent<Sounds>();
		player = GameObject.Find("Circle");
	}
	public void Start()
	{

		timer3DText.text = "Timer\n" + givenTimeInGame;
		scoreInGame3DText.text = scoreInGame.ToString();
		bestScoreGUI3DText.text = "Best\n" + PlayerPrefs.GetInt("bestScore");
		// Replaces any inspector-assigned prefab with the one loaded from Resources.
		tapParticles = (GameObject) Resources.Load("Particles_Tap");
		// Counted on every scene load, including the reload done by PlayAgainButton.
		PlayerPrefs.SetInt("numberOfTimesPlayed", PlayerPrefs.GetInt("numberOfTimesPlayed") + 1);
		Debug.Log("############ numberOfTimesPlayed = " + PlayerPrefs.GetInt("numberOfTimesPlayed"));

	}
	public void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// At most one press per frame is raycast; each hit is then checked by independent ifs,
			// not else-if.
			RaycastHit2D hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity);
				if (hit.collider != null && hit.collider.transform.tag == "Player")
				{
					tappedForFirstTime = true;
					Instantiate(tapParticles, new Vector3(hit.point.x,hit.point.y,-10), Quaternion.identity);
					UpdateScoreInGame();
				}
				if (hit.collider != null && hit.collider.transform.name == "PlayAgainButton")
				{
					sounds.PlayTouchSound();
					// Loading the scene again creates a fresh instance, so the score, time and
					// flags return to their scene values.
					Application.LoadLevel("acc_mainGameScene");
				}
				if (hit.collider != null && hit.collider.transform.name == "MoreGamesButton")
				{
					sounds.PlayTouchSound();
					OpenMoreGames();
				}
				if (hit.collider != null && hit.collider.transform.name == "MainMenuButton")
				{
					sounds.PlayTouchSound();
					Application.LoadLevel("acc_mainMenuScene");
				}
				if (hit.collider != null && hit.collider.transform.name == "RemoveAdsButton")
				{
					sounds.PlayTouchSound();
					GameObject.Find("IAPPersistentObject").BroadcastMessage("TryToPurchaseProduct", "removeads");
				}
		}
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.LoadLevel("acc_mainMenuScene");
		if (tappedForFirstTime && !timerStarted)
		{
			timerStarted = true;
			InvokeRepeating("UpdateTime",1,1);//timer, first hit, every 1 second(s)
		}
		if (givenTimeInGame <= 0 && !gameOver)
		{
			// With the collider off, the raycast can no longer hit the player, so late taps add
			// nothing.
			player.collider2D.enabled = false;
			YourScorePopUp.SetActive(true);
			gameOver = true;
			StartCoroutine(GameOver());
		}
	}
	public IEnumerator GameOver()
	{
		ShowChartBoostAd();
		// The new best is compared and saved before the best text is refreshed, so a record shows
		// at once.
		yourScoreGUI3DText.text = "Your Score\n" + scoreInGame;
		if (scoreInGame > PlayerPrefs.GetInt("bestScore"))
			PlayerPrefs.SetInt("bestScore", scoreInGame);

		bestScoreGUI3DText.text = "Best\n" + PlayerPrefs.GetInt("bestScore");
		yield return new WaitForSeconds(2);
		YourScorePopUp.SetActive(false);
		PostGamePopUp.SetActive(true);
	}
	public void UpdateScoreInGame()
	{
		sounds.PlayTapSound();
		scoreInGame++;
		scoreInGame3DText.text = scoreInGame.ToString();
	}
	/// <summary>
	/// Starting at 10, the tenth call sets the value to 0 and shows it. The next call sees 0 and
	/// cancels the repeat, and Update ends the round on the frame after the tenth call.
	/// </summary>
	public void UpdateTime()
	{
		if (givenTimeInGame > 0)
			givenTimeInGame --;
		else if (givenTimeInGame == 0)
			CancelInvoke("UpdateTime");
		timer3DText.text = "Timer\n" + givenTimeInGame;
	}
	public void ShowChartBoostAd()
	{ 
		// Does nothing when no object has that name.
		if (GameObject.Find("ChartboostPersistentObject") != null)
			GameObject.Find("ChartboostPersistentObject").BroadcastMessage("ShowChartboostAd_invoked");
	}
	public void OpenMoreGames()
	{ 
		// Opens the page stored under the key that matches the saved store name; if no name
		// matches, nothing opens.
		if (PlayerPrefs.GetString("appstore") == "google")
			Application.OpenURL(PlayerPrefs.GetString("moreGamesPage_googlePlay"));
		else if (PlayerPrefs.GetString("appstore") == "amazon")
			Application.OpenURL(PlayerPrefs.GetString("moreGamesPage_amazon"));
		else if (PlayerPrefs.GetString("appstore") == "ios")
			Application.OpenURL(PlayerPrefs.GetString("moreGamesPage_ios"));
		else if (PlayerPrefs.GetString("appstore") == "slideme")
			Application.OpenURL(PlayerPrefs.GetString("moreGamesPage_slideme"));
		else if (PlayerPrefs.GetString("appstore") == "opera")
			Application.OpenURL(PlayerPrefs.GetString("moreGamesPage_opera"));
		else if (PlayerPrefs.GetString("appstore") == "samsung")
			Application.OpenURL(PlayerPrefs.GetString("moreGamesPage_samsung"));
		else if (PlayerPrefs.GetString("appstore") == "mobango")
			Application.OpenURL(PlayerPrefs.GetString("moreGamesPage_mobango"));
	}		
	public void Showleaderboards()
	{
	}
}
