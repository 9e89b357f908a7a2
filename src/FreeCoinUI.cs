/*
 * Handles the free coin panel buttons: watch opens the lucky wheel, and like, rate and share go to
 * FB_Controller. The "liked" and "shared" PlayerPrefs flags hide their buttons when the panel
 * opens, and a click hides its button at once.
 */
using UnityEngine;

public class FreeCoinUI : MonoBehaviour {

	public GameObject shareBtn;
	public GameObject likeBtn;

	void OnEnable ()
	{
		if (PlayerPrefs.GetInt ("liked", 0) == 1) {
			likeBtn.SetActive (false);
		}
		
		if (PlayerPrefs.GetInt ("shared", 0) == 1) {
			shareBtn.SetActive (false);
		}
	}

	public void OnClick_Watch ()
	{
		UIServer.main.ShowLuckyWheel ();
	}

	public void OnClick_Like ()
	{
		if (PlayerPrefs.GetInt ("liked", 0) == 0) {
			likeBtn.SetActive (false);
		}

		FB_Controller.main.likeGame ();
	}

	public void OnClick_Rate ()
	{
		FB_Controller.main.rateGame ();
	}

	public void OnClick_Share ()
	{
		if (PlayerPrefs.GetInt ("shared", 0) == 0) {
			shareBtn.SetActive (false);
		}

		FB_Controller.main.shareGame ();
	}

	void Update ()
	{
	}
}
