/*
 * Declares a static main reference and an audio source, with empty Start and Update methods.
 */
using UnityEngine;

public class AudioWorldAssisstant : MonoBehaviour {

	public static AudioWorldAssisstant main;

	AudioSource sfx;

	void Start()
	{

	}

	void Update()
	{

	}
}
