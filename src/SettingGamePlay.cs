/*
 * Drives a settings popup and its companion largeBtn, playing the show and hide Animation clips by
 * hand on unscaled time so they still run while Time.timeScale is 0. SetActive picks the clip and
 * sets FieldData.unable. Update advances and samples the clip each frame and deactivates the
 * object when the hide clip ends. Escape closes the popup.
 */
using UnityEngine;

public class SettingGamePlay : MonoBehaviour
{
	public GameObject largeBtn;
	public string hide;  // Hide clip name.
	public string show;  // Show clip name.
	Camera controlCamera;
	private string currentClip = string.Empty;
	
	private bool isActive;
	private bool isClick;
	
	public void SetActive_OnClick()
	{
		if (gameObject.activeSelf)
		{
			SetActive(false);
			largeBtn.SetActive(false);
		}
		else
		{
			SetActive(true);
			AudioAssistant.Shot("open_popup");
			largeBtn.SetActive(true);
		}
		isActive = !isActive;
	}
	public void SetActiveBtn()
	{
		SetActive(false);
		isActive = !isActive;
		largeBtn.SetActive(false);
		
	}

	// Use this for initialization
	void Start ()
	{
		controlCamera = Camera.main;
	}
	
	public void SetActive(bool a)
	{
		FieldData.unable = a;
		// FieldData.unable is set before this early return, so it follows the request even when
		// the object is already in that state.
		if (gameObject.activeSelf == a) return;
		
		currentClip = string.Empty;
		if (!a)
		{
			if (hide != string.Empty) currentClip = hide;
			else
			{
				gameObject.SetActive(false);
				largeBtn.SetActive(false);
				return;
			}
		}
		if (a)
		{
			if (LoadingScene.CURRENT_SCENE == "Game" && ControlAssistant.main.endGame)
				return;
				
			gameObject.SetActive(true);
			if (show != string.Empty) currentClip = show;
			else return;
			Update();
		}
		if (currentClip == string.Empty) return;
		
		GetComponent<Animation>().Play(currentClip);
		GetComponent<Animation>()[currentClip].time = 0;
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			AudioAssistant.Shot("close_popup");
			SetActiveBtn();
		}
		
		if (currentClip == string.Empty) return;
		
		// The step is capped at Time.maximumDeltaTime, so a long hitch advances the clip by at
		// most that much.
		GetComponent<Animation>()[currentClip].time += Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
		GetComponent<Animation>()[currentClip].enabled = true;
		GetComponent<Animation>().Sample();
		GetComponent<Animation>()[currentClip].enabled = false;
		if (GetComponent<Animation>()[currentClip].time >= GetComponent<Animation>()[currentClip].length)
		{
			if (currentClip == hide)
				gameObject.SetActive(false);
			currentClip = string.Empty;
		}
		
	}
}
