using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Refills one life per 900 seconds up to five, keeping elapsed time across pauses and restarts in
/// PlayerPrefs.
/// </summary>
public class LivesUtil : MonoBehaviour
{
	public const float MAX_TIME = 15f;
	public static LivesUtil main;
	float min_;
	float sec_;
	private float timeOut;
	public float totalTime;
	private DateTime m_timeStart;
	private float deltatime;
	public static int LifeCounter;

	public string strTimeOut = "max";
	public string checkNowLives = "yes";

	DateTime currentDate;
	DateTime oldDate;
	float TimeDifference;
	public float timeToAdd;
	float differencePlusRemainingTime;
	float totalDifferenceInSeconds;

	bool hasfocus = false;

	public float TimeLeft;

	bool isPause = false;

	#region Fucntion

	private void Awake ()
	{
		main = this;
		// A first run with no saved count starts full at five.
		if (!PlayerPrefs.HasKey ("LifeCounter")) {
			LifeCounter = 5;
		}
		else if (PlayerPrefs.HasKey ("LifeCounter")) {
			LifeCounter = PlayerPrefs.GetInt ("LifeCounter" , 5);
		}

		// "RunningGameTimeToAdd" is saved only while below five, so its presence means a refill
		// was in progress.
		if (!PlayerPrefs.HasKey ("RunningGameTimeToAdd")) {
			timeToAdd = 0;
		}
		else if (PlayerPrefs.HasKey ("RunningGameTimeToAdd")) {
			LifeCounter = PlayerPrefs.GetInt ("LifeCounter" , 5);
			CalculateTimeDifference ();
			// Seconds already used on the current life come off the 900-second period, e.g. 200
			// used leaves 700.
			TimeLeft = 900f - timeToAdd;
			StartCoroutine ("LiveSession");
		}
	}

	void FixedUpdate ()
	{
	}

	/// <summary>
	/// Counts down in 0.5 second steps while lives are below five and stops on isPause or at five.
	/// </summary>
	IEnumerator LiveSession ()
	{
		if (isPause)
			yield break;
		while (LifeCounter < 5) {
			TimeLeft -= 0.5f;

			if (isPause)
				yield break;
			yield return new WaitForSeconds (0.5f);

			if (TimeLeft <= 0f) {
				// The period restarts at 900 seconds for the next life.
				TimeLeft = 900f;
				if (LifeCounter < 5) {
					LifeCounter++;
					FieldData.main.UpdateLive ( LifeCounter );
				}
				timeToAdd = 0;
			}
			if (LifeCounter >= 5 ) {
				LifeCounter = 5;
				PlayerPrefs.SetInt ("LifeCounter" , 5);
				yield break;
			}
		}
		PlayerPrefs.SetInt ("LifeCounter" , 5);
		yield return 0;


	}

	#region  Pause,Resume

	void CalculateTimeDifference ()     //After we Resume we Calculate time Difference and then add extra lives
	{
		currentDate = UnbiasedTime.Instance.Now ();         //Currenttime
		Debug.Log ("Current Date----->" + currentDate);
		oldDate = Convert.ToDateTime (PlayerPrefs.GetString ("TimeSpent_OnApplicationPause" , UnbiasedTime.Instance.Now ().ToString ()));          //Time When Game ends
		print ("oldDate: " + oldDate);
		TimeSpan difference = currentDate.Subtract (oldDate);           //Time Difference
		print ("Difference: " + difference);
		// Reads hours (whole days included), minutes and seconds of the time away.
		string[] diffrenceStringSplit = ((int)difference.TotalHours + difference.ToString (@"\:mm\:ss")).Split (new char[] { ':' });          //Time Difference convert in string and / in the ":"
		float hoursIndex;
		hoursIndex = (float.TryParse (diffrenceStringSplit[0] , out hoursIndex)) ? float.Parse (diffrenceStringSplit[0]) : 0;       //Split into hour minute and seconds
		float hourseToSec = hoursIndex * 3600;      //To Convert into second
		float minIndex;
		minIndex = (float.TryParse (diffrenceStringSplit[1] , out minIndex)) ? float.Parse (diffrenceStringSplit[1]) : 0;
		float minToSec = minIndex * 60;
		float secindex;
		secindex = (float.TryParse (diffrenceStringSplit[2] , out secindex)) ? float.Parse (diffrenceStringSplit[2]) : 0;         //Convert into second for now minute,second,hour along with second
		Debug.Log (hourseToSec + ":" + minToSec + ":" + secindex);                                                                     //Difference in second    
		totalDifferenceInSeconds = hourseToSec + minToSec + secindex;       //Now we get that after how much time did we resume into seconds 
		differencePlusRemainingTime = PlayerPrefs.GetFloat ("RunningGameTimeToAdd" , 0) + totalDifferenceInSeconds;    //Previously stored time plus difference time
		Debug.Log ("TIME TO ADD AFTER RESUME---------> " + timeToAdd);         //Time After That Game Quits

		if (LifeCounter < 5) {

			// Each full 900 seconds away adds a life, e.g. 2100 seconds adds two.
			LifeCounter += (int)(differencePlusRemainingTime / 900f);            //Calculating how many lives are added
			Debug.Log ("RESUME----> " + LifeCounter);

			if (LifeCounter >= 5) {
				LifeCounter = 5;
				// Full lives need no countdown, so isPause stops LiveSession and the saved
				// progress is cleared.
				isPause = true;

				PlayerPrefs.SetFloat ("RunningGameTimeToAdd" , 0);
				PlayerPrefs.SetString ("TimeSpent_OnApplicationPause" , UnbiasedTime.Instance.Now ().ToString ());
			}
			else {
				// if lives are not full then time will be added
				// then we calculate time
				timeToAdd = ((int)differencePlusRemainingTime % 900f);            // if 15min is completed then 0 else left time eg.-3min 20sec 
				isPause = false;
			}
		}
	}


	public void loadlevel ()
	{
		if (LifeCounter != 5)
			quitPressed ();
	}

	public void pauseGame ()                //Function call when Add open
	{
		if (LifeCounter < 5)
			quitPressed ();
	}

	public void ResumeGame ()           // When Resume is pressed (From Utill we get and calculate time difference for resume)
	{
		hasfocus = false;

		LifeCounter = PlayerPrefs.GetInt ("LifeCounter" , 5);         //GetCurrent Lives

		if (LifeCounter >= 5)
			return;

		if (PlayerPrefs.HasKey ("TimeSpent_OnApplicationPause")) {

			CalculateTimeDifference ();          //HOW: suppose game ends at 11:01_AM and then which recourse open at 11:8_AM so we got calculate how many lives are added

			isPause = false;
			// Remaining time is the period minus progress already made.
			TimeLeft = 900f - timeToAdd;           // add time to fill lives timer
			StartCoroutine ("LiveSession");
		}
	}

	public void quitPressed ()      //When Quit is Pressed
	{
		if (LifeCounter < 5) {
			isPause = true;
			StopCoroutine ("LiveSession");

			// Saves seconds used on the current life with the quit time, so the next resume adds
			// the time away.
			TimeDifference = 900f - TimeLeft;             // therefore now we calculte difference that how long game is played(e.g-9min 30sec)so next time we add 15-9min=6min
			PlayerPrefs.SetFloat ("RunningGameTimeToAdd" , TimeDifference);
			PlayerPrefs.SetString ("TimeSpent_OnApplicationPause" , UnbiasedTime.Instance.Now ().ToString ());
		}
		// The life count is saved even when full.
		PlayerPrefs.SetInt ("LifeCounter" , LifeCounter);
	}

	private void OnDisable ()
	{
		quitPressed ();
	}

	private void OnApplicationQuit ()
	{
		quitPressed ();
	}

	/// <summary>
	/// hasfocus marks a real pause, so the next focus gain resumes instead of the loss saving
	/// twice.
	/// </summary>
	private void OnApplicationPause ( bool pauseStatus )
	{
		if (pauseStatus) {
			hasfocus = true;
			pauseGame ();
		}
	}

	private void OnApplicationFocus ( bool focus )
	{

		if (focus && !hasfocus && DataAssistant.overview) {
			ResumeGame ();
			print ("overview");
		}



		if (hasfocus && focus)
			ResumeGame ();

		// Focus lost without a pause is handled like quitting.
		if (!focus && !hasfocus)
			quitPressed ();


	}
	#endregion

	#endregion
}
