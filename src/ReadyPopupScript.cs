using UnityEngine;
using System;

[Serializable]
public class ReadyPopupScript : MonoBehaviour {
    public GameObject player;
    
    public void Awake()
    {
    	// The target's collider stays off until the popup is tapped, so the dismissing tap cannot
    	// also score.
    	player = GameObject.FindGameObjectWithTag ("Player"); //so that player doesnt move before this popup exits
		player.collider2D.enabled = false;
    }
    
    public void Update () {
    	if ( Input.GetMouseButtonDown(0) )
    	{
    		Destroy(gameObject); //pre game popup and enable player collider
    		// Any click anywhere dismisses the popup, not just a click on the popup itself.
    		player.collider2D.enabled = true;
    		
    	}
    }
}
