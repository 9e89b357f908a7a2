using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Music and effects for the map and the board, built like AudioMenu. Needs two AudioSources on
/// this object: the first plays music and the second plays effects. Shot ignores names that have
/// no clip.
/// </summary>
public class AudioAssistant : MonoBehaviour {

	static Dictionary<string, AudioClip[]> data = new Dictionary<string, AudioClip[]>();
	static float mixBufferClearDelay = 0.05f;

	public static AudioAssistant main;

	AudioSource music;
	AudioSource sfx;

	public AudioClip track;
	public AudioClip luckyTrack;
	public List<Sound> sounds = new List<Sound>();

	static List<string> mixBuffer = new List<string>();

	void Awake()
	{
		main = this;

		AudioSource[] audios = GetComponents<AudioSource>();
		music = audios[0];
		sfx = audios[1];

		data.Clear();
		foreach (Sound sound in sounds)
			data[sound.name] = sound.clips;
		StartCoroutine(MixBufferRoutine());
	}

	public void PlayMusic()
	{
		if (track)
			Play(track);
	}

	public void PlayLuckyMusic()
	{
		if (luckyTrack)
			Play(luckyTrack);
	}

	void Play(AudioClip to)
	{
		music.clip = to;
		if (!music.isPlaying)
			music.Play();
		music.volume = AssistantSetting.musicVolume;
	}

	void Update()
	{
		music.volume = AssistantSetting.musicVolume;
	}

	IEnumerator MixBufferRoutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(mixBufferClearDelay);
			mixBuffer.Clear();
		}
	}

	public static void Shot(string clip)
	{
		if (!data.ContainsKey(clip) || data[clip].Length == 0 || mixBuffer.Contains(clip))
			return;
		mixBuffer.Add(clip);
		main.sfx.volume = AssistantSetting.soundVolume;
		main.sfx.PlayOneShot(data[clip][Random.Range(0, data[clip].Length)]);
	}

	[System.Serializable]
	public class Sound
	{
		public string name;
		public AudioClip[] clips;
	}
}
