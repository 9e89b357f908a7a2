/*
 * Shows or hides its object while playing the show or hide clip by hand. SetActive picks the clip,
 * and Update advances and samples it with unscaled time, so it runs even when Time.timeScale is
 * zero. The object is deactivated when the hide clip ends, or at once if no hide clip is set.
 */
using UnityEngine;

public class CPanel : MonoBehaviour {

	public string hide;
	public string show;
	private string currentClip = string.Empty;

	public void SetActive(bool a) {
		// A request for the state the object already has does nothing, so a running clip is not
		// restarted.
		if (gameObject.activeSelf == a) return;

		currentClip = string.Empty;
		if (a == false) { // hide
			if (hide != string.Empty) {
				currentClip = hide;
			} else {
				gameObject.SetActive(false);
				return;
			}
		}

		if (a == true) {
			gameObject.SetActive(true);
			if (show != string.Empty) {
				currentClip = show;
			} else {
				return;
			}
			
			// Zeroing the time and sampling once draws the first frame at once instead of waiting
			// for the next Update.
			GetComponent<Animation>()[currentClip].time = 0;
			Update();
		}
		
		if (currentClip == string.Empty) return;
		GetComponent<Animation>().Play(currentClip);
		GetComponent<Animation>()[currentClip].time = 0;
	}
	
	void Update() {
		if (currentClip == string.Empty)return;
		// The cap at maximumDeltaTime stops one long frame from skipping most of the clip.
		GetComponent<Animation>() [currentClip].time += Mathf.Min (Time.unscaledDeltaTime, Time.maximumDeltaTime);
		GetComponent<Animation>() [currentClip].enabled = true;
		GetComponent<Animation>().Sample();
		GetComponent<Animation>() [currentClip].enabled = false;
		
		if (GetComponent<Animation>() [currentClip].time >= GetComponent<Animation>() [currentClip].length) {
			if (currentClip == hide) {
				gameObject.SetActive(false);
			}
			
			currentClip = string.Empty;
		}
	}
}
