/*
 * Runs one timed tapping level: the player must tap the Player-tagged object scoreInGame times
 * before givenTimeInGame seconds run out. Update raycasts each mouse press, counts taps on the
 * player and handles the popup buttons by object name. The first counted tap starts a one-second
 * UpdateTime repeat that counts the time down. Update then watches both counters, and GameOver
 * waits two seconds after an ad request before showing the win or lose popup. Start also raises
 * the numberOfTimesPlayed PlayerPrefs counter that MainMenu reads.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class MainGame_Levels : MonoBehaviour
{
	/// <summary>
	/// Each counted tap subtracts one and the mesh shows the value as is, so the display counts
	/// down to 0; PreGamePopUpText_Levels reads the starting value in Awake.
	/// </summary>
	public int scoreInGame = 0; //how many taps does the player need to make in the given time
	public TextMesh scoreInGame3DText; //3dtext mesh showing the score
	public TextMesh timer3DText; //3dtext mesh showing time left
	
	public GameObject PreGamePopUp; //the popup until which the game doesnt start
	public GameObject LooseGamePopup;
	public GameObject WinGamePopUp;
	public GameObject TimeUpPopUp;
	public GameObject ThatsEnoughPopUp;
	public GameObject removeAdsButton;
	
	public GameObject tapParticles;
	
	/// <summary>
	/// tappedForFirstTime starts the timer, and timerStarted keeps InvokeRepeating from being
	/// scheduled twice; gameOver lets whichever end check comes first fire once and blocks the
	/// other.
	/// </summary>
	private bool tappedForFirstTime = false;
	private bool timerStarted = false;
	private bool gameOver = false;
	
	public int givenTimeInGame = 10; //how many seconds the player is given
    public GameObject player;
    
    public Sounds sounds;
    
    public void Awake()
    {
	    if(PlayerPrefs.GetInt("playerMadeAPurchase")==1)
		    removeAdsButton.SetActive(false);
    	PreGamePopUp.SetActive(true); //pregame is activated at start
    	TimeUpPopUp.SetActive(false);
    	ThatsEnoughPopUp.SetActive(false);
    	
    	sounds = GameObject.Find("Sounds").GetComponent<Sounds>();
    	player = GameObject.FindGameObjectWithTag ("Player"); 
    }
    
	public void Start () {
		WinGamePopUp.SetActive(false); //win,loose popups are deactivated at start
	    LooseGamePopup.SetActive(false);
	    timer3DText.text = "Timer\n"+givenTimeInGame;
	    scoreInGame3DText.text = scoreInGame.ToString(); //assign initial value of the score to the text mesh
	    
	    tapParticles=(GameObject)Resources.Load("Particles_Tap");
	    
	    // Counts every level start, retries included, since Retry reloads the scene; MainMenu
	    // compares this total with its rate-button threshold.
	    PlayerPrefs.SetInt("numberOfTimesPlayed",PlayerPrefs.GetInt("numberOfTimesPlayed")+1);
	    Debug.Log("############ numberOfTimesPlayed = "+PlayerPrefs.GetInt("numberOfTimesPlayed"));
	}
    
    public void Update()
    	{
    		if(Input.GetMouseButtonDown(0))
    		{
    		 		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
    				RaycastHit2D hit= Physics2D.GetRayIntersection (ray, Mathf.Infinity);
    			 	
    			 	if(hit.collider!=null && hit.collider.transform.tag == "PreGamePopUp")
    			 	{
    			 	}
    			 	
    			 	// Taps count only while taps remain, so at zero further taps on the player are
    			 	// ignored; time-up disables the player's collider, so the ray no longer hits
    			 	// it.
    			 	if ( hit.collider != null && hit.collider.transform.tag == "Player" && scoreInGame>0)
    				{
    					tappedForFirstTime = true;
    					Instantiate(tapParticles,new Vector3(hit.point.x,hit.point.y,-10),Quaternion.identity);
    					UpdateScoreInGame(); 
    				}
    				
    				if ( hit.collider != null && hit.collider.transform.name == "NextButton"){
    					sounds.PlayTouchSound();
    					// Loads the next scene in build order; buttons are matched by object name,
    					// not tag.
    					Application.LoadLevel(Application.loadedLevel+1);
    				}	
    				
    				if ( hit.collider != null && hit.collider.transform.name == "RetryButton")
    				{
    					sounds.PlayTouchSound();
    					Application.LoadLevel(Application.loadedLevel);
    				}

    				if ( hit.collider != null && hit.collider.transform.name == "LevelsButton" ) 
    				{
    					sounds.PlayTouchSound();
    					Application.LoadLevel("acc_Levels");
    				}
    				if ( hit.collider != null && hit.collider.transform.name == "MoreGamesButton" ) 
    				{
    					sounds.PlayTouchSound();
    					OpenMoreGames();
    				}
    				if ( hit.collider != null && hit.collider.transform.name == "MainMenuButton" ) 
    				{
    					sounds.PlayTouchSound();
    					Application.LoadLevel("acc_mainMenuScene");
    				}
    				if ( hit.collider != null && hit.collider.transform.name == "RemoveAdsButton" ) 
    				{
    					sounds.PlayTouchSound();
    					GameObject.Find("IAPPersistentObject").BroadcastMessage("TryToPurchaseProduct","removeads");
    				}
    		}	
    		
    		if ( Input.GetKeyDown(KeyCode.Escape))
    		{
    			Application.LoadLevel("acc_mainMenuScene");
    		} 
    		
    		// Checked every frame but true only once; the first UpdateTime call comes one second
    		// after the first counted tap.
    		if( !timerStarted && tappedForFirstTime ) //only start timer when the game starts
    		{
				timerStarted = true;
    			InvokeRepeating("UpdateTime", 1.0f, 1.0f);      
    		}
    		
    		//Check fail/win conditions
    		if ( givenTimeInGame <= 0 && !gameOver )
    		{
    			// Only the time-up popup is shown here; the lose popup follows when UpdateTime
    			// starts GameOver a tick later. With 10 seconds, the tenth tick sets 0 and the
    			// eleventh starts GameOver.
    			player.collider2D.enabled = false;
    			gameOver = true;
    			TimeUpPopUp.SetActive(true);
    		}
    		// Win path: GameOver starts directly here, and UpdateTime stops decrementing once the
    		// score is 0, so the time stays above zero for GameOver's win check.
    		if ( scoreInGame <= 0 && !gameOver )
    		{
    			ThatsEnoughPopUp.SetActive(true);
    			gameOver = true;
    			StartCoroutine(GameOver());
    		}
    	}
    
    public IEnumerator GameOver ()
    {
    	ShowChartBoostAd();
    	// The result popup appears two seconds after the time-up or enough popup, which are hidden
    	// first.
    	yield return new WaitForSeconds (2);
    	TimeUpPopUp.SetActive(false);
    	ThatsEnoughPopUp.SetActive(false);
    	
    	// Reads both counters after the wait: time out with taps left loses, and time left with no
    	// taps left wins.
    	if ( givenTimeInGame <= 0 && scoreInGame>0)
    	{
    		sounds.PlayLooseSound();
    		LooseGamePopup.SetActive(true);
    	}
    	if ( givenTimeInGame > 0 && scoreInGame <= 0)
    	{
    		sounds.PlayWinSound();
    		WinGamePopUp.SetActive(true);
    	}
    }
    
    public void UpdateScoreInGame()
    {
    	sounds.PlayTapSound();
    	scoreInGame--;
    	scoreInGame3DText.text = scoreInGame.ToString();	
    }
    
    public void UpdateTime()
    {
    	// Time only drops while taps remain; the tick after time reaches 0 starts GameOver and
    	// cancels the repeat.
    	if ( givenTimeInGame > 0 && scoreInGame > 0)
	    {
	    	givenTimeInGame--;     
	    }
	    else if ( givenTimeInGame == 0 )
	    {
	    	StartCoroutine(GameOver());
	    	CancelInvoke("UpdateTime");
	    }
	    timer3DText.text = "Timer\n"+givenTimeInGame;
    }
    
    public void ShowChartBoostAd()
    {
    	if(GameObject.Find("ChartboostPersistentObject") != null) //hack for editor, no need to worry about other platforms since they will all obviously have this GameObject
    		GameObject.Find("ChartboostPersistentObject").BroadcastMessage("ShowChartboostAd_invoked");	
    }
    
    public void OpenMoreGames()
    {    
    		// Chooses the page key from the stored appstore string; an unknown or missing value
    		// opens nothing.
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
