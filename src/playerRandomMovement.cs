/*
 * Every second, starting after one, moves the object to a random x in [-1.5, 1.5] and y between
 * -3.3 and 0.1, keeping z.
 */
using UnityEngine;
using System;

[Serializable]
public class playerRandomMovement : MonoBehaviour {

	public void Start () {
		InvokeRepeating("RandomPosition", 1.0f, 1.0f);
	}

	public void RandomPosition()
	{	
		transform.position = new Vector3(UnityEngine.Random.Range(-1.5f,1.5f),UnityEngine.Random.Range(0.1f,-3.3f),transform.position.z);
	}

}
