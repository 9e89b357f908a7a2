/*
 * Keeps a cooldown for the free coin offer. canFreeIAP is "yes" when the offer is available and
 * "no" while MAX_TIME minutes count down. Elapsed seconds and a timestamp go to PlayerPrefs on
 * pause, disable and quit. On load or resume, CalculateTimeDifference adds the time away to the
 * saved elapsed time. FreeCoinIAPSession then counts TimeLeft down in half-second steps until
 * ActiveFreeIAP reopens the offer, and DeactiveFreeIAP starts a new cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FreeCoinIAPUtils : MonoBehaviour {

	public static FreeCoinIAPUtils main;

	bool hasfocus;

	public string canFreeIAP = "yes";

	public float  MAX_TIME = 1440;
	float timeToAdd;

	System.DateTime currentDate;
	System.DateTime oldDate;

	float totalDifferenceInSeconds;
	float differencePlusRemainingTime;
	public float TimeDifference;
	public float TimeLeft;

	bool isPause;

	public GameObject warningObject;

	void Awake()
	{
		// Only the first instance becomes main; later copies destroy their own GameObject.
		if(main)
			DestroyImmediate(gameObject);
		else
			main = this;
	}

	void Start ()
	{
		StartCoroutine ("LoadTimeForFreeCoin");
	}

	IEnumerator LoadTimeForFreeCoin ()
	{
		int count = 0;

		// Polls up to 30 times at 0.1 s; if no nonzero value arrives, the default 1440 minutes
		// stays.
		while (CC_Interface.Current.timeToWatchFree == 0) {
			yield return new WaitForSeconds (.1f);
			count++;

			if (count >= 30)		// wait for 3 sec
				break;
		}

		yield return 0;

		if (CC_Interface.Current.timeToWatchFree != 0) {
			MAX_TIME = CC_Interface.Current.timeToWatchFree;
		}

		LoadData ();
	}

	void Update ()
	{
	}

	void FixedUpdate ()
	{
	}

	IEnumerator FreeCoinIAPSession ()
	{
		if(isPause)
			yield break;

		// isPause is checked each step so that pauseGame and ActiveFreeIAP can end the loop. If
		// the loop ends without reaching zero, quitPressed saves the state.
		while (TimeLeft >= 0 && canFreeIAP == "no") {
			TimeLeft-=0.5f;

			if(isPause)
				yield break;
			yield return new WaitForSeconds (0.5f);
			if (TimeLeft <= 0) {
				timeToAdd = 0;
				canFreeIAP = "yes";

				ActiveFreeIAP ();
				yield break;
			}
		}

		quitPressed ();

		yield return 0;
	}
	
	void LoadData ()
	{
		canFreeIAP = PlayerPrefs.GetString ("canFreeIAP", "yes");

		if (canFreeIAP == "no") {
			if(warningObject)
				warningObject.SetActive(false);

			// Without a saved elapsed time, no countdown is started here.
			if (!PlayerPrefs.HasKey ("FreeIAPTimeToAdd")) {
				timeToAdd = 0;
			} else if (PlayerPrefs.HasKey ("FreeIAPTimeToAdd")) {
				CalculateTimeDifference ();

				TimeLeft = MAX_TIME*60 - timeToAdd;

				StartCoroutine ("FreeCoinIAPSession");
			}
		} else {
			ActiveFreeIAP();
		} 
	}

	void CalculateTimeDifference ()
	{
		currentDate =  UnbiasedTime.Instance.Now();
		System.DateTime oldDate = System.Convert.ToDateTime (PlayerPrefs.GetString ("TimeSpent_FreeIAP", UnbiasedTime.Instance.Now().ToString()));

		System.TimeSpan difference = currentDate.Subtract (oldDate);
		// The format gives ":mm:ss", prefixed with whole total hours so spans over a day keep all
		// their hours. For example, 2 h 5 min 10 s becomes "2:05:10", which is 7200 + 300 + 10 =
		// 7510 s.
		string[] differenceString = ((int)difference.TotalHours + difference.ToString (@"\:mm\:ss")).Split (new char[] {
			':'
		});
		
		float differenceHours;
		differenceHours = float.TryParse (differenceString [0], out differenceHours) ? differenceHours : 0;
		float differenceHourstoSeconds = differenceHours * 3600;
		
		float differenceMinutes;
		differenceMinutes = float.TryParse (differenceString [1], out differenceMinutes) ? differenceMinutes : 0;
		float differenceMinutesToSeconds = differenceMinutes * 60;
		
		float differenceSeconds;
		differenceSeconds = float.TryParse (differenceString [2], out differenceSeconds) ? differenceSeconds : 0;


		totalDifferenceInSeconds = differenceHourstoSeconds + differenceMinutesToSeconds + differenceSeconds;

		// With 3600 s saved and MAX_TIME 1440, timeToAdd becomes 11110, and callers set TimeLeft
		// to 86400 - 11110 = 75290.
		differencePlusRemainingTime = PlayerPrefs.GetFloat ("FreeIAPTimeToAdd") + totalDifferenceInSeconds;

		timeToAdd = differencePlusRemainingTime;

		if (timeToAdd >= MAX_TIME*60) {
			timeToAdd = 0;
			canFreeIAP = "yes";

			ActiveFreeIAP ();
		}

	}

	public void pauseGame ()
	{
		if (canFreeIAP == "no") {
			isPause = true;
			quitPressed ();

			StopCoroutine ("FreeCoinIAPSession");
		}
		
	}
	
	public void ResumeGame ()
	{
		hasfocus = false;

		if (canFreeIAP == "yes")
			return;
		if (PlayerPrefs.HasKey ("TimeSpent_FreeIAP")) {
			CalculateTimeDifference ();

			isPause = false;

			TimeLeft = MAX_TIME*60 - timeToAdd;

			StartCoroutine ("FreeCoinIAPSession");
		}
	}

	public void quitPressed ()
	{
		if (canFreeIAP == "no") {
			isPause = true;
			StopCoroutine ("FreeCoinIAPSession");

			// Saves elapsed seconds as the full period minus what is left, together with the
			// current time for the next CalculateTimeDifference.
			TimeDifference = (MAX_TIME*60 - TimeLeft);

			PlayerPrefs.SetFloat ("FreeIAPTimeToAdd", TimeDifference);

			PlayerPrefs.SetString ("TimeSpent_FreeIAP", UnbiasedTime.Instance.Now().ToString());
		}

		PlayerPrefs.SetString ("canFreeIAP", canFreeIAP);

	}

	void SetTimeFreeCoinIAP ()
	{
		PlayerPrefs.SetFloat ("FreeIAPTimeToAdd", timeToAdd);

		PlayerPrefs.SetString ("TimeSpent_FreeIAP",  UnbiasedTime.Instance.Now().ToString());

		PlayerPrefs.SetString ("canFreeIAP", canFreeIAP);
	}

	public void WatchVideoAdsSuccess ()
	{
	}

	public void ActiveFreeIAP()
	{
		canFreeIAP = "yes";
		// Makes a running session stop at its next check.
		isPause = true;

		if(warningObject)
			warningObject.SetActive(true);

		PlayerPrefs.SetString ("canFreeIAP", canFreeIAP);
	}

	public void DeactiveFreeIAP ()
	{
		canFreeIAP = "no";

		timeToAdd = 0;

		SetTimeFreeCoinIAP ();

		isPause = false;

		TimeLeft = MAX_TIME*60 - timeToAdd;

		StartCoroutine ("FreeCoinIAPSession");

		if(warningObject)
			warningObject.SetActive(false);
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
			hasfocus = true;
			pauseGame ();
		}
	}

	void OnApplicationFocus (bool focus)					// phan nay goi resume neu la cham vao man hinh
	{
		// hasfocus is set only by a pause, so regaining focus after one resumes the countdown.
		// Losing focus without a pause saves as on quit. ResumeGame clears hasfocus, so at most
		// one resume branch runs per call.
		if (focus && !hasfocus && DataAssistant.overview) {
			ResumeGame();

			print ("overview");
		}

		if (hasfocus && focus) {
			ResumeGame();
		}
		
		if (!focus && !hasfocus) {
			quitPressed();
		}
	}
}
