/*
 * Plays one of four inspector-assigned audio sources per call; game scripts look it up by the
 * object name Sounds.
 */
using UnityEngine;
using System;

[Serializable]
public class Sounds : MonoBehaviour {
	public AudioSource touch;
	public AudioSource tap;
	public AudioSource win;
	public AudioSource loose;
	
	public void PlayTouchSound()
	{
		touch.Play();
	}
	
	public void PlayTapSound()
	{
		tap.Play();
	}
	
	public void PlayWinSound()
	{
		win.Play();
	}
	
	public void PlayLooseSound()
	{
		loose.Play();
	}
}
