/*
 * Keeps a once-a-day free life flag in PlayerPrefs. Awake loads canFreeLive, and if it is "no", a
 * saved timestamp at least one full day old turns it back to "yes". DeactiveFreeLive uses the free
 * life and stores the current time. Pause, disable and quit save the flag through quitPressed.
 */
using UnityEngine;

public class FreeLiveUtils : MonoBehaviour {

	public string canFreeLive = "yes";

	System.DateTime currentDate;
	System.DateTime oldDate;
	
	float differencePlusRemainingTime;

	void Awake ()
	{
		LoadData ();
	}

	void LoadData ()
	{
		canFreeLive = PlayerPrefs.GetString ("canFreeLive", "yes");

		if (canFreeLive == "no") {
			if (PlayerPrefs.HasKey ("TimeSpent_FreeLive")) {
				CalculateTimeDifference ();
			}
		} else {
			ActiveFreeLive();
		}
	}

	void CalculateTimeDifference ()
	{
		currentDate =  UnbiasedTime.Instance.Now();
		System.DateTime oldDate = System.Convert.ToDateTime (PlayerPrefs.GetString ("TimeSpent_FreeLive", UnbiasedTime.Instance.Now().ToString()));

		System.TimeSpan difference = currentDate.Subtract (oldDate);

		double diffDays = (currentDate - oldDate).TotalDays;

		// TotalDays counts elapsed time, not calendar days, so 23 hours is not enough even across
		// midnight.
		if (diffDays >= 1) {
			canFreeLive = "yes";
			ActiveFreeLive();
		}
	}

	public void quitPressed ()
	{
		// While the flag is "no", every save overwrites the timestamp with the current time.
		if (canFreeLive == "no") {
			PlayerPrefs.SetString ("TimeSpent_FreeLive",  UnbiasedTime.Instance.Now().ToString());
		}

		PlayerPrefs.SetString ("canFreeLive", canFreeLive);
	}

	void SetTimeFreeLive ()
	{
		PlayerPrefs.SetString ("TimeSpent_FreeLive",  UnbiasedTime.Instance.Now().ToString());

		PlayerPrefs.SetString ("canFreeLive", canFreeLive);
	}

	public void WatchVideoAdsSuccess ()
	{
	}

	public void ActiveFreeLive ()
	{
		canFreeLive = "yes";

		PlayerPrefs.SetString ("canFreeLive", canFreeLive);
	}

	public void DeactiveFreeLive ()
	{
		canFreeLive = "no";

		SetTimeFreeLive ();
	}

	//Save the game on quit
	void OnDisable ()
	{
		quitPressed ();
	}
	
	void OnApplicationQuit ()			// Non support in android
	{
		quitPressed ();
	}
	
	void OnApplicationPause (bool pauseStatus)			//neu an home hay lock man hinh, goi pause o day... thuong la mat goi pauseGame
	{
		if (pauseStatus) {
			quitPressed();
		}
	}

	void OnApplicationFocus (bool focus)					// phan nay goi resume neu la cham vao man hinh
	{

	}
}
