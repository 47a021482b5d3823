/*
 * Writes the two-player instructions into the attached text mesh once, when the object starts.
 */
using UnityEngine;
using System;

[Serializable]
public class PreGamePopUpText_2Player : MonoBehaviour {

	public void Start () {
		GetComponent<TextMesh>().text = "Tap inside your Items\n make maximum score\n in 10 seconds\n\n Timer Starts after this screen disappears\n\n All The Best "; 
	}

}
