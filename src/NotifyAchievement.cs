/*
 * Shows and hides an achievement banner with optional show and hide clips, stepping the clips by
 * hand in unscaled time. SetActive switches the state and picks the clip. Update advances the clip
 * each frame and deactivates the object once the hide clip ends. SetActiveALittleBit fills in the
 * title and description, then hides the banner three seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NotifyAchievement : MonoBehaviour {

	public string hide, show;
	public Text tittle;
	public Text description;
	public GameObject numberTextObject;
	string currentClip = string.Empty;
	
	void OnEnable(){
	}
	
	public void SetActive(bool a) {
		Debug.Log ("SetActive1");
		// A call for the state the object is already in does nothing, so a running clip is not
		// restarted.
		if(gameObject.activeSelf == a) 
		{
			return;
		}
		Debug.Log ("SetActive!");
		currentClip = string.Empty;
		if (!a)
		{
			Debug.Log ("SetActive2");
			// With a hide clip, the object stays active until Update sees the clip end; without
			// one, it disappears at once.
			if(hide != string.Empty) 
			{
				currentClip = hide;
			} 
			else 
			{
				gameObject.SetActive(false);
				Debug.Log ("SetActive3");
				return;
			}
		} 
		if(a)
		{
			
			gameObject.SetActive(true);
			if(show != string.Empty)
			{
				currentClip = show;
			}
			else
			{
				return;
			}
			Update();
		}
		if(currentClip == string.Empty) 
		{
			return;	
		}
		GetComponent<Animation>().Play(currentClip);
		// Rewinds the clip so each show or hide starts from its first frame.
		GetComponent<Animation>()[currentClip].time = 0;
	}

	public void SetActiveALittleBit(string _tittle, string _description) 
	{
		SetActive(true);
		tittle.text = _tittle;
		description.text = _description;
		StartCoroutine(EnumSetActiveAlittle());
	}


	IEnumerator EnumSetActiveAlittle()
	{
		yield return new WaitForSeconds(3);
		SetActive(false);
	}

	void Update(){
		if(currentClip == string.Empty) 
		{
			return;	
		}
		// Advances by real time, capped at maximumDeltaTime, so the clip still runs when timeScale
		// is 0 and one long frame moves it at most one capped step.
		GetComponent<Animation>()[currentClip].time += Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
		GetComponent<Animation>()[currentClip].enabled = true;
		GetComponent<Animation>().Sample();
		GetComponent<Animation>()[currentClip].enabled = false;
		if(GetComponent<Animation>()[currentClip].time >= GetComponent<Animation>()[currentClip].length) 
		{
			// Only the hide clip ends with deactivation; a finished show clip simply stops being
			// stepped.
			if(currentClip == hide)
			{
				gameObject.SetActive(false);
			}
			currentClip = string.Empty;
		}
	}
}
