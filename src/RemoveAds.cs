/*
 * Tracks a bought, time-limited ad-free period and keeps it across sessions in PlayerPrefs.
 * CURRENT_TIME holds days and TimeLeft holds seconds, and RemoveAdsSession counts TimeLeft down
 * once per second until ActiveAds ends the period. On quit, disable, pause or focus loss,
 * quitPressed saves the elapsed seconds and a timestamp. On load or resume,
 * CalculateTimeDifference adds the time away and the countdown restarts from the remainder.
 * Purchases arrive as a "BuyRemoveAds" notification: option 1 or 2 adds 7 or 30 days, and option 3
 * hides the offer for good.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class RemoveAds : MonoBehaviour
{
	/// <summary>
	/// Day counts for purchase options 1 and 2. They are multiplied by 86400 to get seconds.
	/// </summary>
	public const float MAX_TIME_REMOVEADS1 = 7f;
	public const float MAX_TIME_REMOVEADS2 = 30f;
	public static RemoveAds main;
	[HideInInspector]
	public float CURRENT_TIME;
	public GameObject removeAds_btn;
	bool hasfocus;

	float timeToAdd;
	public float TimeLeft;
	DateTime currentDate;
	DateTime oldDate;

	float totalDifferenceInSeconds;
	float differencePlusRemainingTime;
	public float TimeDifference;

	int min_;
	int sec_;
	int hour_;
	int day_;

	/// <summary>
	/// Flags are kept as "yes"/"no" strings and written to PlayerPrefs as they are. canRemoveAds is
	/// "yes" while a period runs, and blockRemoveAds becomes "yes" after option 3.
	/// </summary>
	public string canRemoveAds = "yes";
	public string blockRemoveAds = "yes";
	bool isPause = false;

	#region Function
	void Awake ()
	{
		main = this;
		// Subscribes to the "BuyRemoveAds" notification that BuyRemoveAdsSuccess posts.
		NotificationCenter.DefaultCenter.AddObserver (this, "BuyRemoveAds");

		LoadData ();
	}

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
	}

	void FixedUpdate ()
	{

	}

	void LoadData ()
	{
		blockRemoveAds = PlayerPrefs.GetString ("blockRemoveAds" , "no");

		// The blocked state wins over everything else, so the timer state is not even loaded.
		if (blockRemoveAds == "yes") {
			removeAds_btn.SetActive (false);
		}
		else {
			//Load
			canRemoveAds = PlayerPrefs.GetString ("canRemoveAds" , "no");

			if (canRemoveAds == "yes") {
				CURRENT_TIME = PlayerPrefs.GetFloat ("MAX" , 0);
				// With no saved elapsed time, no countdown starts and TimeLeft keeps its
				// serialized value.
				if (!PlayerPrefs.HasKey ("RemoveAdsTimeToAdd")) {
					timeToAdd = 0;
				}
				else if (PlayerPrefs.HasKey ("RemoveAdsTimeToAdd")) {

					CalculateTimeDifference ();
					// Worked example: a 7-day period with 100000 s elapsed gives 604800 − 100000 =
					// 504800 s left.
					TimeLeft = (CURRENT_TIME * 86400) - timeToAdd;

					StartCoroutine ("RemoveAdsSession");
				}
			}
			else {
				ActiveAds ();
			}
		}
	}

	//Countdown
	IEnumerator RemoveAdsSession ()
	{
		Debug.Log (isPause + "isPause");
		if (isPause)
			yield break;
		// Each pass subtracts one and then waits one second, so while the coroutine runs TimeLeft
		// tracks the real seconds remaining. isPause is checked before and after the wait.
		while (TimeLeft >= 0) {
			TimeLeft--;

			if (isPause)
				yield break;
			yield return new WaitForSeconds (1f);

			if (TimeLeft <= 0f) {

				timeToAdd = 0;
				canRemoveAds = "no";
				ActiveAds ();

				yield break;
			}

		}
		// This line runs only when TimeLeft was already below zero on entry, so the loop never
		// ran.
		quitPressed ();
		yield return 0;
	}

	//	After we resume we calculate the time difference since the game was left
	void CalculateTimeDifference ()
	{
		currentDate = UnbiasedTime.Instance.Now ();         //Currenttime
		// Reloads the day count saved by quitPressed, so CURRENT_TIME matches the stored elapsed
		// time.
		CURRENT_TIME = PlayerPrefs.GetFloat ("MAX");

		// If no timestamp is stored, the default is now and the difference is zero. The timestamp
		// is written with DateTime.ToString and read back with Convert.ToDateTime, both in the
		// current culture.
		oldDate = Convert.ToDateTime (PlayerPrefs.GetString ("TimeSpent_RemoveAds" , UnbiasedTime.Instance.Now ().ToString ()));          //Time When Game ends
		print ("oldDate: " + oldDate);
		TimeSpan difference = currentDate.Subtract (oldDate);           //Time Difference
		print ("Difference: " + difference);

		// Hours include whole days. For example, 1 day 2 h 3 min 4 s becomes "26:03:04", which the
		// split then turns into 93600 + 180 + 4 seconds.
		string diffrenceStringSplit = ((int)difference.TotalHours + difference.ToString (@"\:mm\:ss"));          //Time Difference convert in string and / in the ":"
        float countday = (float)(currentDate - oldDate).TotalDays;
        Debug.Log("getDay:" + countday);
        string[] diffrenceSplit = diffrenceStringSplit.Split (new char[] { ':' });
		float hoursIndex;
		hoursIndex = (float.TryParse (diffrenceSplit[0] , out hoursIndex)) ? float.Parse (diffrenceSplit[0]) : 0;       //Split into hour minute and seconds
		float hourseToSec = hoursIndex * 3600;      //To Convert into second
		float minIndex;
		minIndex = (float.TryParse (diffrenceSplit[1] , out minIndex)) ? float.Parse (diffrenceSplit[1]) : 0;
		float minToSec = minIndex * 60;
		float secindex;
		secindex = (float.TryParse (diffrenceSplit[2] , out secindex)) ? float.Parse (diffrenceSplit[2]) : 0;         //Convert into second for now minute,second,hour along with second

		totalDifferenceInSeconds = countday + hourseToSec + minToSec + secindex;       //Now we get that after how much time did we resume into seconds 
		differencePlusRemainingTime = PlayerPrefs.GetFloat ("RemoveAdsTimeToAdd") + totalDifferenceInSeconds;    //Previously stored time plus difference time

		// timeToAdd is the total time elapsed in the period. Once it reaches the full length in
		// seconds, the period ends and ads come back.
		timeToAdd = differencePlusRemainingTime;
		if (timeToAdd >= (CURRENT_TIME * 86400)) {
			timeToAdd = 0;

			canRemoveAds = "no";
			ActiveAds ();
		}
	}

	public void pauseGame ()
	{
		// The countdown is only saved while a period is running.
		if (canRemoveAds == "yes")
			quitPressed ();
	}

	public void loadlevel ()
	{
		pauseGame ();
	}

	public void ResumeGame ()       // When Resume is pressed (From Utill we get and calculate time difference for resume)
	{
		hasfocus = false;


		// There is nothing to resume when no period is active or the offer is blocked.
		if (canRemoveAds == "no" || blockRemoveAds == "yes") {
			return;
		}


		// The countdown resumes only if quitPressed stored a timestamp earlier.
		if (PlayerPrefs.HasKey ("TimeSpent_RemoveAds")) {

			CalculateTimeDifference ();
			isPause = false;
			TimeLeft = (CURRENT_TIME * 86400) - timeToAdd;
			StartCoroutine ("RemoveAdsSession");
		}
	}

	public void quitPressed ()      //When Quit is Pressed
	{
		if (canRemoveAds == "yes") {


			isPause = true;
			StopCoroutine ("RemoveAdsSession");
			// The elapsed time is stored instead of the remaining time, so resume can add the time
			// away. Example: a 7-day period with 504800 s left saves 100000.
			TimeDifference = (CURRENT_TIME * 86400) - TimeLeft;
			PlayerPrefs.SetFloat ("RemoveAdsTimeToAdd" , TimeDifference);
			PlayerPrefs.SetString ("TimeSpent_RemoveAds" , UnbiasedTime.Instance.Now ().ToString ());
			PlayerPrefs.SetFloat ("MAX" , CURRENT_TIME);
		}

		// This is written in every case, so an expired "no" also persists.
		PlayerPrefs.SetString ("canRemoveAds" , canRemoveAds);
	}


	void SetTimeRemoveAds ()
	{
		PlayerPrefs.SetFloat ("RemoveAdsTimeToAdd" , timeToAdd);
		PlayerPrefs.SetString ("TimeSpent_RemoveAds" , UnbiasedTime.Instance.Now ().ToString ());

		PlayerPrefs.SetString ("canRemoveAds" , canRemoveAds);
		PlayerPrefs.SetFloat ("MAX" , CURRENT_TIME);
	}

	public void BuyRemoveAdsSuccess ( int max_time )
	{
		Hashtable test = new Hashtable ();
		test.Add ("1" , max_time);
		NotificationCenter.DefaultCenter.PostNotification (this , "BuyRemoveAds" , test);
	}

	public void BuyRemoveAds ( Notification receivedData )
	{
		// The payload must be a boxed int; any other type throws an InvalidCastException.
		int max_time = (int)receivedData.data["1"];
		ActiveRemoveAds (max_time);
	}

	public void ActiveAds ()
	{
		// Hides the button and clears the saved day count. TimeLeft and CURRENT_TIME stay as they
		// are in memory.
		removeAds_btn.SetActive (false);
		canRemoveAds = "no";
		PlayerPrefs.SetString ("canRemoveAds" , canRemoveAds);
		PlayerPrefs.SetFloat ("MAX" , 0);
	}

	public void ActiveRemoveAds ( int max_time_removeads )
	{

		// Elapsed seconds of a running period are kept, so a new purchase extends the period
		// instead of restarting it.
		float _differencePlusRemainingTime = 0;
		if (canRemoveAds == "no") {
			_differencePlusRemainingTime = 0;
		}
		else {
			// Stopping by name first means only one countdown runs after the restart below.
			StopCoroutine ("RemoveAdsSession");
			_differencePlusRemainingTime = (CURRENT_TIME * 86400) - TimeLeft;     //Previously stored time plus difference time
		}

		switch (max_time_removeads) {

		case 1:
			if (canRemoveAds == "no") {
				CURRENT_TIME = (float)MAX_TIME_REMOVEADS1;
			}
			else {
				CURRENT_TIME = MAX_TIME_REMOVEADS1 + CURRENT_TIME;
			}
			canRemoveAds = "yes";
			removeAds_btn.SetActive (true);
			timeToAdd = 0;
			isPause = false;
			// Example: a 7-day period with 100000 s elapsed, plus option 2, gives CURRENT_TIME 37
			// and TimeLeft = 37 × 86400 − 100000 = 3096800.
			TimeLeft = (CURRENT_TIME * 86400) - _differencePlusRemainingTime;     //time to wait = left time + new time added

			StartCoroutine ("RemoveAdsSession");
			break;
		case 2:
			if (canRemoveAds == "no") {
				CURRENT_TIME = MAX_TIME_REMOVEADS2;
			}
			else {
				CURRENT_TIME = MAX_TIME_REMOVEADS2 + CURRENT_TIME;
			}
			canRemoveAds = "yes";
			removeAds_btn.SetActive (true);

			isPause = false;
			TimeLeft = (CURRENT_TIME * 86400) - _differencePlusRemainingTime;     //time to wait = left time + new time added

			StartCoroutine ("RemoveAdsSession");
			break;
		case 3:
			// Option 3 blocks the offer permanently: the flag is saved, the countdown stops, and
			// every RemoveAdsPurchaseButton and removeAds_btn is hidden.
			blockRemoveAds = "yes";
			isPause = true;
			StopCoroutine ("RemoveAdsSession");
			PlayerPrefs.SetString ("blockRemoveAds" , "yes");
			RemoveAdsPurchaseButton[] btns = FindObjectsOfType<RemoveAdsPurchaseButton> ();
			for (int i = 0; i < btns.Length; i++) {
				btns[i].SetInActive ();
			}
			removeAds_btn.SetActive (false);
			break;
		}


	}


	private void OnDisable ()
	{
		quitPressed ();
	}

	private void OnApplicationQuit ()
	{
		quitPressed ();
	}

	private void OnApplicationPause ( bool pauseStatus )
	{
		if (pauseStatus) {
			// Marks the pause, so the next focus gain resumes the countdown and the focus loss
			// that comes with the pause does not save a second time.
			hasfocus = true;
			pauseGame ();
		}
	}

	private void OnApplicationFocus ( bool focus )
	{
		if (focus && !hasfocus && DataAssistant.overview) {
			ResumeGame ();
			// Returning here keeps the hasfocus check below from calling ResumeGame a second time.
			return;
		}



		if (hasfocus && focus)
			ResumeGame ();

		// Losing focus without a pause (hasfocus false) still saves the countdown.
		if (!focus && !hasfocus)
			quitPressed ();
	}

	#endregion

}
