/*
 * Keeps the sound, music and notification on/off flags, stores them as JSON text under the
 * PlayerPrefs key "Setting", and turns the two audio flags into static volumes that other scripts
 * such as AudioMenu read. Awake loads the flags and sets the button sprites. Start then derives
 * the volumes. Each click handler flips one flag, updates its sprite and volume, and saves
 * immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using OnePF;

public class AssistantSetting : MonoBehaviour {

	public static float musicVolume = 0.3f;
	public static float soundVolume = 0.5f;

	public static AssistantSetting main;

	public bool m_sound;
	public bool m_music;
	public bool m_notification;

	public GameObject btnSound;
	public GameObject btnMusic;
	public Sprite[] m_spriteSound;
	public Sprite[] m_spriteMusic;

	bool clicked = false;

	void Awake()
	{
		main = this;
		LoadSetting ();
		
		if (btnSound)
		{
			// Index 0 is the "on" sprite and index 1 the "off" sprite, so each sprite array needs
			// at least two entries.
			btnSound.GetComponent<Image>().sprite = m_spriteSound[m_sound ? 0 : 1];
		}
		
		if (btnMusic)
		{
			btnMusic.GetComponent<Image>().sprite = m_spriteMusic[m_music ? 0 : 1];
		}
	}

	void Start()
	{
		// Runs after Awake has loaded the flags. A flag that is off gives a volume of 0, and a
		// flag that is on restores the fixed level of 0.3 or 0.5.
		musicVolume = m_music ? 0.3f : 0f;
		soundVolume = m_sound ? 0.5f : 0f;
	}

	public void OnClick_Sound()
	{
		m_sound = !m_sound;
		btnSound.GetComponent<Image> ().sprite = m_spriteSound [m_sound ? 0 : 1];

		soundVolume = m_sound ? 0.5f : 0f;
		SaveSetting ();
	}

	public void OnClick_Music()
	{
		m_music = !m_music;
		btnMusic.GetComponent<Image> ().sprite = m_spriteMusic [m_music ? 0 : 1];

		musicVolume = m_music ? 0.3f : 0f;
		SaveSetting ();
	}

	public void OnClick_Setting()
	{
		UIServer.main.ShowPage("Setting");
	}


	public void OnClick_Notification()
	{
		m_notification = !m_notification;
		SaveSetting ();
	}

	public void OnClick_Home()
	{
		SessionAssistant.main.QuitImmediately ();
	}

	void Update()
	{

	}

	public void SaveSetting()
	{
		JSON data = new JSON ();
		data ["sound"] = m_sound;
		data ["music"] = m_music;
		data ["notification"] = m_notification;

		string text = data.serialized;

		PlayerPrefs.SetString ("Setting", text);
	}

	public void LoadSetting()
	{
		string text = PlayerPrefs.GetString ("Setting", string.Empty);
		
		// No saved text yet means first run, so all three flags default to on.
		if (text == string.Empty)
		{
			m_sound = true;
			m_music = true;
			m_notification = true;
		}
		else
		{
			JSON data = new JSON();
			data.serialized = text;
			
			m_sound = data.ToBoolean("sound");
			m_music = data.ToBoolean("music");
			m_notification = data.ToBoolean("notification");
		}
		
		// Writes the values straight back, so the defaults are stored on the first run.
		SaveSetting();
	}
}
