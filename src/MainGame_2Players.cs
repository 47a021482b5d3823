/*
 * Runs a timed two-player tapping round on one touch screen, each player scoring by tapping their
 * own circle. Every frame, each active touch is raycast into 2D colliders, and only touches in the
 * Began phase act, so a held finger scores once; hits are sent by object name to a player's score,
 * a scene load, a store link or a purchase request. The first scoring tap by either player starts
 * UpdateTime, which lowers givenTimeInGame once a second. When Update sees zero, it disables both
 * circles and starts GameOver, which after two seconds compares the scores, raises the winner's
 * saved win count and shows the matching popup. The flags make the timer start and the game-over
 * sequence each run once per scene load.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MainGame_2Players : MonoBehaviour
{
	public int player1Score;
	public int player2Score;
	public 	TextMesh player1Score3DText;
	public 	TextMesh player2Score3DText;
	public 	TextMesh Player1Wins3DText;
	public 	TextMesh Player2Wins3DText;
	public 	TextMesh timer3DText;
	public 	GameObject Player1WinPopUp;
	public 	GameObject Player2WinPopUp;
	public 	GameObject DrawPopUp;
	public 	GameObject PostGamePopUp;
	public	GameObject PreGamePopUp;
	public	GameObject TimeUpPopUp;
	public 	GameObject removeAdsButton;
	public 	GameObject tapParticles;
	/// <summary>
	/// Set by a Began touch on either circle, so either player can start the shared clock.
	/// </summary>
	private	bool tappedForFirstTime;
	private	bool timerStarted;
	private	bool gameOver;
	/// <summary>
	/// Seconds left in the round; UpdateTime lowers it to zero and never below.
	/// </summary>
	public int givenTimeInGame = 10;
	public 	GameObject player1;
	public 	GameObject player2;
	public 	Sounds sounds;

	/// <summary>
	/// Hides all result popups up front, because GameOver turns on exactly one of them later.
	/// Circle1 and Circle2 are found by name, replacing inspector values.
	/// </summary>
	public void Awake()
	{
		if (PlayerPrefs.GetInt("playerMadeAPurchase") == 1)
		{
			removeAdsButton.SetActive(false);
		}
		PreGamePopUp.SetActive(true);
		PostGamePopUp.SetActive(false);
		Player1WinPopUp.SetActive(false);
		Player2WinPopUp.SetActive(false);
		DrawPopUp.SetActive(false);
		TimeUpPopUp.SetActive(false);
		sounds = GameObject.Find("Sounds").GetComponent<Sounds>();
		player1 = GameObject.Find("Circle1");
		player2 = GameObject.Find("Circle2");
	}
	public void Start()
	{
		tapParticles = (GameObject) Resources.Load("Particles_Tap");
		timer3DText.text = "Timer\n" + givenTimeInGame;
		// The win totals are read only here, so a tally raised by GameOver appears in this text
		// after the next scene load.
		Player1Wins3DText.text = "Player1Wins\n" + PlayerPrefs.GetInt("Player1Wins");
		Player2Wins3DText.text = "Player2Wins\n" + PlayerPrefs.GetInt("Player2Wins");
		PlayerPrefs.SetInt("numberOfTimesPlayed", PlayerPrefs.GetInt("numberOfTimesPlayed") + 1);
		Debug.Log("############ numberOfTimesPlayed = " + PlayerPrefs.GetInt("numberOfTimesPlayed"));
	}
	public void Update()
	{
		// Each simultaneous touch is handled in turn, so both players can score in the same frame.
		for (int i =0; i < Input.touchCount; i++)
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch(i).position);
			RaycastHit2D hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity);
				// Circles are matched by object name, not tag, which is how a hit is credited to
				// the right player.
				if (hit.collider != null && hit.collider.transform.name == "Circle1")
					if (Input.GetTouch(i).phase == TouchPhase.Began)
					{
						tappedForFirstTime = true;
						Instantiate(tapParticles, new Vector3(hit.point.x,hit.point.y,-10), Quaternion.identity);
						UpdatePlayer1Score();
					}
				if (hit.collider != null && hit.collider.transform.name == "Circle2")
					if (Input.GetTouch(i).phase == TouchPhase.Began)
					{
						tappedForFirstTime = true;
						Instantiate(tapParticles, new Vector3(hit.point.x,hit.point.y,-10), Quaternion.identity);
						UpdatePlayer2Score();
					}
				if (hit.collider != null && hit.collider.transform.name == "PlayAgainButton")
					if (Input.GetTouch(i).phase == TouchPhase.Began)
					{
						sounds.PlayTouchSound();
						// Reloading the scene builds a new instance, resetting both scores and the
						// timer.
						Application.LoadLevel("acc_mainGame_2Players");
					}
				if (hit.collider != null && hit.collider.transform.name == "MoreGamesButton")
					if (Input.GetTouch(i).phase == TouchPhase.Began)
					{
						sounds.PlayTouchSound();
						OpenMoreGames();
					}
				if (hit.collider != null && hit.collider.transform.name == "MainMenuButton")
					if (Input.GetTouch(i).phase == TouchPhase.Began)
					{
						sounds.PlayTouchSound();
						Application.LoadLevel("acc_mainMenuScene");
					}
				if (hit.collider != null && hit.collider.transform.name == "RemoveAdsButton")
					if (Input.GetTouch(i).phase == TouchPhase.Began)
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
		// Reached once per round because gameOver is set before the coroutine starts.
		if (givenTimeInGame <= 0 && !gameOver)
		{
			// Disabling both colliders stops the raycast from hitting either circle, so no touch
			// scores after time runs out.
			player1.collider2D.enabled = false;
			player2.collider2D.enabled = false;
			TimeUpPopUp.SetActive(true);
			gameOver = true;
			StartCoroutine(GameOver());
		}
	}
	/// <summary>
	/// The results wait behind the time-up popup for two seconds. For example, with scores 12 and
	/// 9, Player1Wins rises by one and Player1WinPopUp shows. Equal scores show DrawPopUp and leave
	/// both tallies unchanged.
	/// </summary>
	public IEnumerator GameOver()
	{
		ShowChartBoostAd();
		yield return new WaitForSeconds(2);
		TimeUpPopUp.SetActive(false);
		PostGamePopUp.SetActive(true);
		if (player1Score > player2Score)
		{
			PlayerPrefs.SetInt("Player1Wins", PlayerPrefs.GetInt("Player1Wins") + 1);
			Player1WinPopUp.SetActive(true);
		}
		else if (player1Score < player2Score)
		{
			PlayerPrefs.SetInt("Player2Wins", PlayerPrefs.GetInt("Player2Wins") + 1);
			Player2WinPopUp.SetActive(true);
		}
		else if (player1Score == player2Score)
			DrawPopUp.SetActive(true);

	}
	public void UpdatePlayer1Score()
	{
		sounds.PlayTapSound();
		player1Score++;
		player1Score3DText.text = player1Score.ToString();
	}
	public void UpdatePlayer2Score()
	{
		sounds.PlayTapSound();
		player2Score++;
		player2Score3DText.text = player2Score.ToString();
	}
	/// <summary>
	/// Starting at 10, the tenth call reaches 0 and the following call cancels the repeat; Update
	/// ends the round on the frame after the value hits 0.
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
