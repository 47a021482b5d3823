/*
 * Runs the main menu: on each mouse press it raycasts the 2D scene and acts on the hit object's
 * name, loading a game mode scene, opening the play popup, opening a rating link or quitting.
 * Awake finds the Sounds object and resets both two-player win counters in PlayerPrefs. Start
 * shows the rate button only once the stored play count, raised by MainGame_Levels at each level
 * start, reaches a stored threshold.
 */
using UnityEngine;
using System;

[Serializable]
public class MainMenu : MonoBehaviour {
	public GameObject exitGameButton;
	public GameObject rateGameButton;
	public Sounds sounds;
	public GameObject PlayPopUp;
	
    public void Awake(){
    	sounds = GameObject.Find("Sounds").GetComponent<Sounds>();
	    
	    // Runs on every menu load, so the two-player tallies restart from zero whenever the player
	    // returns here.
	    PlayerPrefs.SetInt("Player1Wins",0); //hack to make zero at start of game
	    PlayerPrefs.SetInt("Player2Wins",0); //hack to make zero at start of game
    }
    
    public void Start()
    {
	    // PlayerPrefs.GetInt returns 0 for a missing key, so with no threshold stored the button
	    // shows from the first launch.
	    if (PlayerPrefs.GetInt("numberOfTimesPlayed") >= PlayerPrefs.GetInt("numberOfTimesNeededToPlayForRateGameToAppear") )
	    	rateGameButton.SetActive(true);
	    else
	    	rateGameButton.SetActive(false);	
    }

    public void Update () {
    
    		if(Input.GetMouseButtonDown(0))
    		{
    				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
    				RaycastHit2D hit= Physics2D.GetRayIntersection (ray, Mathf.Infinity);
    			 	
    				// Each name check is separate, and a miss leaves hit.collider null, so a click
    				// on empty space does nothing.
    				if ( hit.collider != null && hit.collider.transform.name == "HighScoreMode" ) {
    					sounds.PlayTouchSound();
    					Application.LoadLevel("acc_mainGameScene");
    				}	
    				if ( hit.collider != null && hit.collider.transform.name == "1PlayerMode" ) {
    					sounds.PlayTouchSound();
    					Application.LoadLevel("acc_Level1");
    				}	
    				if ( hit.collider != null && hit.collider.transform.name == "2PlayerMode" ) {
    					sounds.PlayTouchSound();
    					Application.LoadLevel("acc_mainGame_2Players");
    				}	
    				if ( hit.collider != null && hit.collider.transform.name == "ExitGameButton" ) {
    					sounds.PlayTouchSound();
    					DoExitGame();
    				}
    				if ( hit.collider != null && hit.collider.transform.name == "PlayGameButton" ) {
    					sounds.PlayTouchSound();
    					PlayPopUp.SetActive(true);
    				}
    				if ( hit.collider != null && hit.collider.transform.name == "RateGameButton" ) {
    					sounds.PlayTouchSound();
    					ShowRateGameLink();
    				}
    		}
    }
    
    public void ShowRateGameLink()
    {
    		// Picks the link key matching the stored appstore string; any other or missing value
    		// opens nothing.
    		if (PlayerPrefs.GetString("appstore") == "google")
    			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_googlePlay"));
    		else if (PlayerPrefs.GetString("appstore") == "amazon")
    			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_amazon"));
    		else if (PlayerPrefs.GetString("appstore") == "ios")
    			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_ios"));
    		else if (PlayerPrefs.GetString("appstore") == "slideme")
    			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_slideme"));
    		else if (PlayerPrefs.GetString("appstore") == "opera")
    			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_opera"));
    		else if (PlayerPrefs.GetString("appstore") == "samsung")
    			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_samsung"));
    		else if (PlayerPrefs.GetString("appstore") == "mobango")
    			Application.OpenURL(PlayerPrefs.GetString("rateGameLink_mobango"));
    }
    
    public void DoExitGame()
    {
    	Debug.Log("exit game tapped");
    	GameObject.Find("ChartboostPersistentObject").BroadcastMessage("ShowChartboostAd_invoked");
    	// Quits two seconds later through ExitGameNow, after the ad request has been broadcast.
    	Invoke("ExitGameNow",2.0F);
    }
    
    public void ExitGameNow()
    {
    	Application.Quit();
    }
}

/// <summary>
/// Its member names match the appstore strings compared in ShowRateGameLink and
/// MainGame_Levels.OpenMoreGames.
/// </summary>
[Serializable]
public enum AppStores { google, amazon,ios,slideme,opera,samsung,mobango } 
