/*
 * Writes the tap-the-cookie instructions into the attached text mesh once at start; Update is
 * empty.
 */
using UnityEngine;
using System;

[Serializable]
public class PreGamePopUpText : MonoBehaviour {

	public void Start () {
		GetComponent<TextMesh>().text = "Tap inside Cookie\n as fast as you can in\n 10 seconds\n\n Timer Starts\n when you start tapping\n\n Best Score will be rewarded\n with Self Respect "; 
	}

	public void Update () {
	}

}
