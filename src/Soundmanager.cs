/*
 * Starts the AudioSource on this same object when PlayMusic is called.
 */
using UnityEngine;

public class Soundmanager : MonoBehaviour {

	public void PlayMusic()
	{
		GetComponent<AudioSource>().Play();
	}
}
