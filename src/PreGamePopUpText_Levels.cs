/*
 * Shows the level's goal: Awake copies the starting tap count from the MainGame object's
 * MainGame_Levels before any tap can lower it, and Start writes it into the instruction text.
 */
using UnityEngine;
using System;

[Serializable]
public class PreGamePopUpText_Levels : MonoBehaviour {

	public MainGame_Levels mainGameScript;
	public int scoreRequired;

	public void Awake()
	{
			mainGameScript = GameObject.Find("MainGame").GetComponent<MainGame_Levels>();
			scoreRequired = mainGameScript.scoreInGame;
	}	

	public void Start () {
		GetComponent<TextMesh>().text = "Tap inside Circle\n"+scoreRequired.ToString()+" times\n in given seconds\n to win this round\n\n Tip:use 2fingers\n alternatively ";	
	}

	public void Update () {
	}

}
