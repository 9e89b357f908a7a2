/*
 * Runs a 24-hour wait between daily gifts and keeps it across sessions in PlayerPrefs under
 * "canGift", "GiftTimeToAdd" (seconds already waited) and "TimeSpent_Gift" (the time of the last
 * save). On load or resume, the seconds waited are rebuilt as the stored seconds plus the real gap
 * since the last save. The seconds left, 86400 minus that, are then counted down by a coroutine.
 * At zero the gift unlocks. Pause, quit and loss of focus stop the countdown and save the seconds
 * waited with a fresh timestamp. b23 and timeObject show while waiting, and playObject shows when
 * the gift can be taken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyGift : MonoBehaviour {
	public const float MAX_TIME_GIFT = 1440f;
	
	/// <summary>
	/// Each Awake overwrites this, so it points at the last instance to wake.
	/// </summary>
	public static DailyGift main;

	/// <summary>
	/// Set when the app is paused and cleared by ResumeGame, so OnApplicationFocus can tell a
	/// return from pause apart from a plain focus change.
	/// </summary>
	bool hasfocus = false;
	/// <summary>
	/// "yes" means the gift can be taken and "no" means the countdown runs; compared and stored as
	/// exact strings.
	/// </summary>
	public string canGift = "yes";
	public GameObject b23;
	public GameObject playObject;
	public GameObject timeObject;
	Text timeText;

	/// <summary>
	/// Seconds of the 86400-second wait already spent.
	/// </summary>
	float timeToAdd = 0;
	DateTime currentDate;
	DateTime oldDate;
	float totalDifferenceInSeconds;
	float differencePlusRemainingTime;
	
	public float TimeDifference = 0f;
	/// <summary>
	/// Seconds still to wait, lowered by the coroutine.
	/// </summary>
	public float TimeLeft = 0f;
	
	int min_;
	int sec_;
	int hour_;
	bool isPause = false;

	// Use this for initialization
	void Awake () {
		main = this;
	}
	
	void Start () {
		timeText = timeObject.GetComponentInChildren<Text>();
        LoadData();
		// BuyDailyGift below takes the Notification and unlocks the gift at once.
		NotificationCenter.DefaultCenter.AddObserver(this, "BuyDailyGift");
	}
	
	// Update is called once per frame
	void Update () {
    }

	void FixedUpdate(){
	}
	
	/// <summary>
	/// Each pass lowers TimeLeft by 0.5 and then waits 0.5 seconds. For example, TimeLeft 1.0 drops
	/// to 0.5, then to 0 and unlocks. If canGift is already "yes" or TimeLeft is negative, the loop
	/// is skipped and the state is only saved.
	/// </summary>
	IEnumerator DailyGiftSession(){
		if(isPause){
			yield break;
		}else{
			while (TimeLeft >= 0 && canGift == "no")
			{
				TimeLeft -= 0.5f;
				
				if(isPause){
					yield break;
				}else{
					yield return new WaitForSeconds (0.5f);
					if (TimeLeft <= 0f){
						timeToAdd = 0f;
						canGift = "yes";
						ActiveDailyGift();
						yield break;
					}
				}	
			}
		}
		// Reached only when the loop never ran; quitPressed then still writes canGift.
		quitPressed ();
		yield return 0;
	}

	//load thong tin game from local
	void LoadData() {
		canGift = PlayerPrefs.GetString ("canGift", "yes");
		
		// A positive Gift booster count forces the unlocked state, overriding a stored "no".
		int boosterPoint = FieldData.main.getBooster(ConstantObj.Gift);
		if (boosterPoint > 0) {
			b23.SetActive(false);
			timeObject.SetActive(false);
			playObject.SetActive(true);
			canGift = "yes";
			timeToAdd = 0;
		}
		
		// With "no" stored but no saved seconds, nothing starts here; the countdown waits for
		// ResumeGame or SetWaitDailyGift.
		if (canGift == "no") {
			//if have runned timer
			if (!PlayerPrefs.HasKey ("GiftTimeToAdd")) {
				timeToAdd = 0f;
			} else if (PlayerPrefs.HasKey ("GiftTimeToAdd")) {
				CalculateTimeDifference ();	
				// If CalculateTimeDifference just unlocked the gift, this gives 86400. The
				// coroutine then skips its loop and saves "yes".
				TimeLeft = 1f * 60f * 60f * 24f - timeToAdd;
				StartCoroutine ("DailyGiftSession");
			}
		}
	}
	
	/// <summary>
	/// Picks the view from canGift. On "yes", ActiveDailyGift also clears and saves the timer.
	/// </summary>
	public void InitializePopup(){
		if(canGift == "yes"){
			ActiveDailyGift ();
		}else{
			SetBeginDailyGift ();
		}
	}
	
	/// <summary>
	/// With no saved timestamp the default is now, so the gap is zero and only the stored seconds
	/// count.
	/// </summary>
	void CalculateTimeDifference() {
		currentDate = UnbiasedTime.Instance.Now();
		DateTime oldDate = Convert.ToDateTime (PlayerPrefs.GetString ("TimeSpent_Gift", UnbiasedTime.Instance.Now().ToString()));

		print ("oldDate: " + oldDate);
		
		TimeSpan difference = currentDate.Subtract (oldDate);
		
		print ("Difference: " + difference);
		
		// The gap is taken from TimeSpan text split into h:m:s. The minus sign is removed so a
		// clock set back still counts as time passing. Whole days are counted in the hours.
		string[] tempTimeDifference = ((int)difference.TotalHours + difference.ToString (@"\:mm\:ss")).Split (new char[]{ ':' });
		
		tempTimeDifference [0] = tempTimeDifference [0].Replace("-", "");
		
		// Example: a gap of 1 day 2:03:04 gives "26:03:04", so 26*3600 + 3*60 + 4 = 93784 seconds.
		float hoursInSec = (float.TryParse(tempTimeDifference [0], out hoursInSec) ? hoursInSec : 0 ) * 60f * 60f;
		float minsInSec = (float.TryParse(tempTimeDifference [1], out minsInSec) ? minsInSec : 0) * 60f;
		Debug.Log ("minsInSec----------> " + minsInSec);
		float secsInSec = float.TryParse (tempTimeDifference [2], out secsInSec) ? secsInSec : 0 ;
		Debug.Log ("secsInSec----------> " + tempTimeDifference [2]);
		
		totalDifferenceInSeconds = hoursInSec + minsInSec + secsInSec;
		
		// Adds the seconds waited before the last save to the real gap.
		differencePlusRemainingTime = PlayerPrefs.GetFloat ("GiftTimeToAdd") + totalDifferenceInSeconds;
		
		timeToAdd = differencePlusRemainingTime;
		
		// Once a full day has passed, the gift unlocks and the timer is saved as zero. The views
		// are not switched here.
		if(timeToAdd >= 1f * 60f * 60f * 24f){
			timeToAdd = 0;
			canGift = "yes";
			SetTimeDailyGift ();
		}
	}
	
	/// <summary>
	/// Only acts while counting down; isPause makes a running coroutine stop at its next check.
	/// </summary>
	public void pauseGame() {
		
		if(canGift == "no"){
			isPause = true;
			quitPressed ();
		}else{
			return;
		}
	}
	
	public void loadlevel(){
		quitPressed ();
	}
	
	/// <summary>
	/// Recomputes the wait from the saved timestamp and restarts the countdown. It does nothing if
	/// no timestamp was ever saved. isPause is cleared before the new coroutine starts so it does
	/// not stop at once.
	/// </summary>
	public void ResumeGame() {
		
		hasfocus = false;
		
		Debug.LogWarning ("Resume game");
		
		if (canGift == "yes") {
			return;
		} else {
			if (PlayerPrefs.HasKey ("TimeSpent_Gift")) {
				CalculateTimeDifference ();
				isPause = false;
				
				TimeLeft = 1f * 60f * 60f * 24f - timeToAdd;
				StartCoroutine ("DailyGiftSession");
			}
		}
	}
	
	/// <summary>
	/// Turns the seconds left back into seconds waited, for example TimeLeft 80000 saves 6400,
	/// stamped with now. canGift is written in every case.
	/// </summary>
	public void quitPressed() {
		if(canGift == "no"){
			isPause = true;
			StopCoroutine ("DailyGiftSession");
			TimeDifference = 1f * 60f * 60f * 24f - TimeLeft;
			PlayerPrefs.SetFloat ("GiftTimeToAdd", TimeDifference);
			PlayerPrefs.SetString ("TimeSpent_Gift", UnbiasedTime.Instance.Now().ToString());
		}
		PlayerPrefs.SetString("canGift", canGift);
	}

	/// <summary>
	/// Saves timeToAdd and canGift with the current time, for the next CalculateTimeDifference.
	/// </summary>
	void SetTimeDailyGift(){
		PlayerPrefs.SetFloat ("GiftTimeToAdd", timeToAdd);
		PlayerPrefs.SetString ("TimeSpent_Gift", UnbiasedTime.Instance.Now().ToString());
		PlayerPrefs.SetString("canGift", canGift);
	}
	
	public void BuyDailyGift(Notification receivedData) {
		ActiveDailyGift();
	}
	
	/// <summary>
	/// Starts a fresh full day: zero seconds waited, saved, TimeLeft 86400, countdown running and
	/// the waiting view shown.
	/// </summary>
	public void SetWaitDailyGift(){
		timeToAdd = 0f;
		canGift = "no";
		SetTimeDailyGift ();
		isPause = false;
		TimeLeft = 1f * 60f* 60f * 24f - timeToAdd;
		StartCoroutine ("DailyGiftSession");
		playObject.SetActive (false);
		b23.SetActive(true);
		timeObject.SetActive (true);
	}
	
	public void SetBeginDailyGift(){
		playObject.SetActive (false);
		b23.SetActive (true);
		timeObject.SetActive (true);
	}
	
	/// <summary>
	/// Unlocks the gift: stops the countdown, saves zero seconds waited and shows an enabled play
	/// button.
	/// </summary>
	public void ActiveDailyGift(){
		canGift = "yes";
		timeToAdd = 0f;
		isPause = false;
		StopCoroutine ("DailyGiftSession");
		SetTimeDailyGift ();
		b23.SetActive(false);
		timeObject.SetActive (false);
		playObject.SetActive (true);
		playObject.GetComponent<Button>().interactable = true;
	}

	void OnApplicationQuit()
	{
		quitPressed();
	}
	
	void OnDisable () {
	}
	
	/// <summary>
	/// Only the pausing edge is handled; the return is caught by OnApplicationFocus through
	/// hasfocus.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){
		if(pauseStatus){
			hasfocus = true;
			pauseGame ();
		}
	}
	
	/// <summary>
	/// Three cases. Focus back after a pause resumes. Focus back without a pause resumes only when
	/// DataAssistant.overview is true. Focus lost without a pause saves the countdown.
	/// </summary>
	void OnApplicationFocus(bool focus) {
		if (focus == true && hasfocus == false && DataAssistant.overview == true) {
			ResumeGame ();
			print ("overview");
		}
		
		if (hasfocus == true && focus == true) {
			ResumeGame ();
		}
		if(focus == false && hasfocus == false){
			Debug.Log ("unfocus");
			quitPressed();
		}
	}
}
