/*
 * Destroys its own game object 0.3 seconds after the object starts.
 */
using UnityEngine;
using System;

[Serializable]
public class ParticleDestroyScript : MonoBehaviour {

	public void Start () {
		Destroy(gameObject,0.3f);
	}

}
