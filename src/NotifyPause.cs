/*
 * Shows or hides its object with a show or hide clip that Update advances and samples by hand with
 * unscaled time, so it plays while the game is paused. Update also watches Escape to resume
 * through UIServer.
 */
using UnityEngine;

public class NotifyPause : MonoBehaviour {

	public string hide;
	public string show;
	private string currentClip = string.Empty;

	public void SetActive(bool a) {
		// A request for the current state is ignored, so a running clip keeps going.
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

			Update();
		}
		
		if (currentClip == string.Empty) return;
		GetComponent<Animation>().Play(currentClip);
		GetComponent<Animation>()[currentClip].time = 0;
	}

    void Update() {
		// Escape is checked before the clip, so it resumes the game on any frame while this object
		// is active, whether a clip is playing or not.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			UIServer.main.Continue_OnClick();
		}

        if (currentClip == string.Empty) return;
		// Unscaled time drives the clip while Time.timeScale may be zero, and maximumDeltaTime
		// caps how much one slow frame can skip.
		GetComponent<Animation>()[currentClip].time += Mathf.Min(Time.unscaledDeltaTime, Time.maximumDeltaTime);
        GetComponent<Animation>()[currentClip].enabled = true;
        GetComponent<Animation>().Sample();
        GetComponent<Animation>()[currentClip].enabled = false;

		// A finished hide clip deactivates the object, and any finished clip clears currentClip,
		// so Update stops sampling.
		if (GetComponent<Animation>()[currentClip].time >= GetComponent<Animation>()[currentClip].length) {
			if (currentClip == hide) {
				gameObject.SetActive(false);
			}

			currentClip = string.Empty;
		}
    }
}
