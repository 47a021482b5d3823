using UnityEngine;
using System;

[Serializable]
public class ReadyPopupScript_2Player : MonoBehaviour {
    public GameObject player1;
    public GameObject player2;
    
    public void Awake()
    {
    	// Both circles are found by name and blocked until the popup is dismissed, so neither
    	// player can score early.
    	player1 = GameObject.Find("Circle1"); //so that player doesnt move before this popup exits
    	player2 = GameObject.Find("Circle2");
		player1.collider2D.enabled = false;
    	player2.collider2D.enabled = false;
    }
    
    public void Update () {
    	if ( Input.GetMouseButtonDown(0) )
    	{
    		// Any click anywhere re-enables both colliders at the same moment, giving neither
    		// player a head start.
    		Destroy(gameObject); //pre game popup and enable player collider
    		player1.collider2D.enabled = true;
    		player2.collider2D.enabled = true;
    		
    	}
    }
}
