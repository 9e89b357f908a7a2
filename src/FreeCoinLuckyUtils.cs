/*
 * Tracks the lucky wheel's free spin and its cooldown. spin is 1 while a free spin is owed and 0
 * once used, and canFreeLucky says whether the wheel may be played again. A new calendar day
 * grants a spin through ActiveSpin. Otherwise the wheel reopens through ActiveFreeLucky once
 * MAX_TIME minutes have passed since the last use. FreeLuckySession counts that time, and
 * quitPressed and CalculateTimeDifference carry it over pauses. Reset and DeActiveLucky start a
 * fresh cooldown. Changes refresh the warning icons and, when set, the LuckyWheelUtils on
 * luckyObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FreeCoinLuckyUtils : MonoBehaviour {

	bool hasfocus;

	public string canFreeLucky = "yes";
	public int spin = 1;

	[HideInInspector]
	public float  MAX_TIME = 480;

	float timeToAdd;

	System.DateTime currentDate;
	System.DateTime oldDate;

	float totalDifferenceInSeconds;
	float differencePlusRemainingTime;
	public float TimeDifference;
	bool isPause;
	public float TimeLeft;

	public GameObject warningIcon;
	public GameObject warningIconPopup;

	public GameObject luckyObject;

	public static FreeCoinLuckyUtils main;

	void Awake ()
	{
		// Each new instance replaces main.
		main = this;
	}

	void Start ()
	{
		StartCoroutine ("LoadTimeForFreeLucky");
	}

	IEnumerator LoadTimeForFreeLucky ()
	{
		int count = 0;

		// Polls up to 30 times at 0.1 s; if no nonzero value arrives, the default 480 minutes
		// stays.
		while (CC_Interface.Current.timeToWatchSpin == 0) {
			yield return new WaitForSeconds (.1f);
			count++;

			if (count >= 30)		// wait for 3 sec
				break;
		}

		yield return 0;

		if (CC_Interface.Current.timeToWatchSpin != 0) {
			MAX_TIME = CC_Interface.Current.timeToWatchSpin;
		}

		LoadData ();
	}

	IEnumerator FreeLuckySession ()
	{
		if(isPause)
			yield break;
		
		while (TimeLeft >= 0 && canFreeLucky == "no") {
			TimeLeft-=0.5f;

			if(isPause)
				yield break;

			yield return new WaitForSeconds (0.5f);
			if (TimeLeft <= 0) {
				timeToAdd = 0;
				canFreeLucky = "yes";
				ActiveFreeLucky ();
				yield break;
			}
		}

		quitPressed ();

		yield return 0;
	}

	void LoadData ()
	{
		spin = PlayerPrefs.GetInt ("spin", 1);

		// With a spin still owed, the icons are hidden and no timer is loaded.
		if (spin == 0) {
			canFreeLucky = PlayerPrefs.GetString ("canFreeLucky", "yes");

			if (canFreeLucky == "no") {
				if(warningIcon)
					warningIcon.SetActive(false);
				if(warningIconPopup)
					warningIconPopup.SetActive(false);

				if (!PlayerPrefs.HasKey ("FreeLuckyTimeToAdd")) {
					timeToAdd = 0;
				} else if (PlayerPrefs.HasKey ("FreeLuckyTimeToAdd")) {
					CalculateTimeDifference ();
					
					TimeLeft = MAX_TIME*60 - timeToAdd;
					
					StartCoroutine ("FreeLuckySession");
				}
			} else {
				// When the wheel is available, GetFreeSpin may grant a new day's spin. If it
				// grants none, spin stays 0 and ActiveFreeLucky shows the play-again state.
				GetFreeSpin();

				if(spin == 0){
					ActiveFreeLucky ();
				}else {
					if(luckyObject)
						luckyObject.GetComponent<LuckyWheelUtils>().Initialize();
				}
			}
		} else {
			if(warningIcon)
				warningIcon.SetActive(false);
			if(warningIconPopup)
				warningIconPopup.SetActive(false);
		}
	}

	void GetFreeSpin ()
	{
		currentDate = UnbiasedTime.Instance.Now();
		
		System.DateTime currentDay = currentDate.Date;

		System.DateTime oldDate = System.Convert.ToDateTime (PlayerPrefs.GetString ("TimeSpent_FreeLucky", UnbiasedTime.Instance.Now().ToString()));
		
		System.DateTime oldDay = oldDate.Date;
		
		// Compares the calendar date.
		if(currentDay != oldDay)
		{
			isPause = true;
			ActiveSpin ();
			Debug.Log("ActiveSpin");
		}
	}

	void CalculateTimeDifference ()
	{
		currentDate =  UnbiasedTime.Instance.Now();
		System.DateTime oldDate = System.Convert.ToDateTime (PlayerPrefs.GetString ("TimeSpent_FreeLucky", UnbiasedTime.Instance.Now().ToString()));

		System.TimeSpan difference = currentDate.Subtract (oldDate);

		string[] differenceString = ((int)difference.TotalHours + difference.ToString (@"\:mm\:ss")).Split (new char[] {
			':'
		});

		System.DateTime oldDay = oldDate.Date;
		System.DateTime currentDay = currentDate.Date;
		
		float differenceHours;
		differenceHours = float.TryParse (differenceString [0], out differenceHours) ? differenceHours : 0;
		float differenceHourstoSeconds = differenceHours * 3600;
		
		float differenceMinutes;
		differenceMinutes = float.TryParse (differenceString [1], out differenceMinutes) ? differenceMinutes : 0;
		float differenceMinutesToSeconds = differenceMinutes * 60;
		
		float differenceSeconds;
		differenceSeconds = float.TryParse (differenceString [2], out differenceSeconds) ? differenceSeconds : 0;

		Debug.Log(differenceHourstoSeconds + ":" + differenceMinutesToSeconds + ":" + differenceSeconds);

		totalDifferenceInSeconds = differenceHourstoSeconds + differenceMinutesToSeconds + differenceSeconds;

		differencePlusRemainingTime = PlayerPrefs.GetFloat ("FreeLuckyTimeToAdd") + totalDifferenceInSeconds;

		timeToAdd = differencePlusRemainingTime;

		// A new calendar day wins over elapsed time: it grants a spin and clears the cooldown even
		// if less than MAX_TIME has passed. Otherwise, with MAX_TIME 480 (28800 s), a saved 20000
		// s plus 2:30:00 away (9000 s) gives 29000 s, which reopens the wheel.
		if(currentDay != oldDay)
		{
			isPause = true;
			spin = 1;
			timeToAdd = 0;
			canFreeLucky = "yes";
			ActiveSpin ();
			Debug.Log("ActiveSpin");
		}
		else if (timeToAdd >= MAX_TIME*60) {

			timeToAdd = 0;

			isPause = true;

			canFreeLucky = "yes";

			ActiveFreeLucky ();
			Debug.Log("Active watch video");
		} else {
			// Only a still-running cooldown leaves isPause false so the session keeps counting.
			isPause = false;
		}
	}

	public void pauseGame ()
	{
		if (canFreeLucky == "no") {
			quitPressed ();

			// spin is saved together with the timer state, but only while the cooldown runs.
			PlayerPrefs.SetInt ("spin", spin);
		}

	}
	
	public void loadlevel ()
	{
		if (canFreeLucky == "no") {
			// Writes the TimeDifference from the last quitPressed without a new timestamp.
			PlayerPrefs.SetFloat ("FreeLuckyTimeToAdd", TimeDifference);

			PlayerPrefs.SetString ("canFreeLucky", canFreeLucky);
		}
	}

	public void ResumeGame ()
	{
		hasfocus = false;

		if (canFreeLucky == "yes")
			return;
		if (PlayerPrefs.HasKey ("TimeSpent_FreeLucky")) {
			CalculateTimeDifference ();

			isPause = false;

			// If the recalculation switched to "yes", the session loop does not run and only the
			// flag is saved through quitPressed.
			TimeLeft = MAX_TIME*60 - timeToAdd;

			StartCoroutine ("FreeLuckySession");
		}
	}

	public void Reset ()
	{
		if(warningIcon)
			warningIcon.SetActive(false);
		if(warningIconPopup)
			warningIconPopup.SetActive(false);

		// Uses the spin and saves zero elapsed time with the current time through
		// SetTimeFreeCoinLucky, so a full MAX_TIME*60 seconds are counted. DeActiveLucky does the
		// same and also re-initializes the wheel.
		canFreeLucky = "no";

		timeToAdd = 0;

		spin = 0;

		SetTimeFreeCoinLucky ();
		isPause = false;

		TimeLeft = MAX_TIME*60 - timeToAdd;

		StartCoroutine ("FreeLuckySession");
	}


	public void quitPressed ()
	{
		if (canFreeLucky == "no") {
			isPause = true;
			StopCoroutine ("FreeLuckySession");

			TimeDifference = (MAX_TIME*60 - TimeLeft);

			PlayerPrefs.SetFloat ("FreeLuckyTimeToAdd", TimeDifference);

			PlayerPrefs.SetString ("TimeSpent_FreeLucky",  UnbiasedTime.Instance.Now().ToString());

		}

		PlayerPrefs.SetString ("canFreeLucky", canFreeLucky);

	}

	void SetTimeFreeCoinLucky ()
	{
		PlayerPrefs.SetFloat ("FreeLuckyTimeToAdd", 0);

		PlayerPrefs.SetString ("TimeSpent_FreeLucky",  UnbiasedTime.Instance.Now().ToString());

		PlayerPrefs.SetString ("canFreeLucky", canFreeLucky);

		PlayerPrefs.SetInt ("spin", spin);
	}

	public void WatchVideoAdsSuccess ()
	{
	}

	public void ActiveFreeLucky ()
	{
		ActiveFreeLuckyNone ();

		if(luckyObject)
			luckyObject.GetComponent<LuckyWheelUtils>().Initialize();
	}

	public void ActiveFreeLuckyNone ()
	{
		if(warningIcon)
			warningIcon.SetActive(true);
		if(warningIconPopup)
			warningIconPopup.SetActive(true);

		canFreeLucky = "yes";

		// Makes a running session stop at its next check.
		isPause = true;

		SetTimeFreeCoinLucky ();
	}

	public void ActiveSpin ()
	{
		if(warningIcon)
			warningIcon.SetActive(true);
		if(warningIconPopup)
			warningIconPopup.SetActive(true);

		canFreeLucky = "yes";
		spin = 1;
		timeToAdd = 0;

		// FieldData receives the new spin, but the spin int itself is not written to PlayerPrefs
		// here.
		FieldData.main.AddSpin (spin);

		if(luckyObject)
			luckyObject.GetComponent<LuckyWheelUtils>().Initialize();

		PlayerPrefs.SetString ("canFreeLucky", canFreeLucky);
	}

	public void DeActiveLucky ()
	{
		if(warningIcon)
			warningIcon.SetActive(false);
		if(warningIconPopup)
			warningIconPopup.SetActive(false);

		canFreeLucky = "no";

		timeToAdd = 0;

		spin = 0;

		isPause = false;

		TimeLeft = MAX_TIME*60 - timeToAdd;

		SetTimeFreeCoinLucky ();

		if(luckyObject)
			luckyObject.GetComponent<LuckyWheelUtils>().Initialize();

		StartCoroutine ("FreeLuckySession");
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
		// Losing focus without a pause saves as on quit.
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
