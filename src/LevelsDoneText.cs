/*
 * Sets the attached text mesh to the all-levels-completed message once, when the object starts.
 */
using UnityEngine;
using System;

[Serializable]
public class LevelsDoneText : MonoBehaviour {

	public void Start () {
		GetComponent<TextMesh>().text = "Your fingers are Amazing\n you completed all levels \n more levels ComingSoon\n\n try 2-Player Mode &\n HighScore Mode";
	}

	public void Update () {
	}
}
