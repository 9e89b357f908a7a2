/*
 * Plays a background track with a fade and fires short sound effects picked at random from named
 * clip groups. Both volumes are read from AssistantSetting. Shot ignores a repeat of the same
 * group name until a looping coroutine clears the recent-names list every 0.05 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioMenu : MonoBehaviour {
	
	static Dictionary<string, AudioClip[]> data = new Dictionary<string, AudioClip[]>();
	static float mixBufferClearDelay = 0.05f;

	public static AudioMenu main;

	AudioSource music;
	AudioSource sfx;

	public AudioClip track;
	public AudioClip[] keng ;
	public AudioClip[] nothing;

	static List<string> mixBuffer = new List<string>();

	void Awake()
	{
		main = this;

		AudioSource[] audios = GetComponents<AudioSource>();
		// The object needs two AudioSource components: the first is used for music and the second
		// for effects.
		music = audios[0];
		sfx = audios[1];

		data.Clear();

		data.Add("Ka-Ching", this.keng);
		data.Add("nothing", this.nothing);
		StartCoroutine(MixBufferRoutine());
	}

	void Start()
	{
		PlayMusic ();
	}

	public void PlayMusic()
	{
		if (track)
		{
			StartCoroutine(CrossFade(track));
		}
	}

	IEnumerator CrossFade(AudioClip to)
	{
		float delay = 1;
		
		if (music.clip != null)
		{
			// Fades out over about one second of unscaled time, and only when a clip is already
			// assigned. Otherwise delay stays at 1 and the fade-in loop below is skipped.
			while (delay > 0)
			{
				music.volume = delay * AssistantSetting.musicVolume;
				delay -= Time.unscaledDeltaTime;
				yield return 0;
			}
		}
		
		music.clip = to;
		
		if (!music.isPlaying)
		{
			music.Play();
		}
		
		while (delay < 1)
		{
			music.volume = delay * AssistantSetting.musicVolume;
			delay += Time.unscaledDeltaTime;
			yield return 0;
		}
		
		music.volume = AssistantSetting.musicVolume;
	}

	void Update()
	{
		// Makes the music follow the setting toggle every frame.
		music.volume = AssistantSetting.musicVolume;
	}
	
	IEnumerator MixBufferRoutine()
	{
		while(true)
		{
			yield return new WaitForSeconds (mixBufferClearDelay);
			mixBuffer.Clear ();
		}
	}
	
	public static void Shot(string clip)
	{
		if (data.ContainsKey (clip))
		{
			// A name already played within the current 0.05-second window is dropped, which keeps
			// identical sounds from stacking.
			if (!mixBuffer.Contains(clip))
			{
				if (data[clip].Length == 0)
					return;

				mixBuffer.Add (clip);
				
				AudioMenu.main.sfx.volume = AssistantSetting.soundVolume;
				// The integer Random.Range excludes its maximum, so any clip in the group can be
				// chosen.
				AudioMenu.main.sfx.PlayOneShot (data [clip][Random.Range(0, data[clip].Length)]);
			}
		}
	}
}
