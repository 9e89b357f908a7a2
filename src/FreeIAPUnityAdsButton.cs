/*
 * A rewarded-video button that pays COIN_FREE_IAP coins. Each frame it reads
 * FreeCoinIAPUtils.main: on "yes" the offer and warning show and the button works; otherwise the
 * button is disabled and shows the time left. A completed video ends the free offer, adds the
 * coins, posts "ChangeCoinValue" and shows a notice. A skip or failure shows only a notice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FreeIAPUnityAdsButton : UnityAdsButton {
	public GameObject timeObject;
	public GameObject freeObject;
    public GameObject warningObject;

	private int min;
	private int sec;
	private int hour;
	private Button m_buttonFreeIAP;
	private Text timeText;

	public int COIN_FREE_IAP = 20;

	public override void Start() {
		base.Start();
		text = "Video completed. \n You will be rewarded 20 coins free!";
		timeText = timeObject.GetComponent<Text>();
		m_buttonFreeIAP = GetComponent<Button> ();
	}
	
	// Update is called once per frame
	void Update () {
        UpdateUnityAds();

		// Polled every frame, so the button follows changes made elsewhere without events.
		if (FreeCoinIAPUtils.main.canFreeIAP == "yes") {
			timeObject.SetActive (false);
			freeObject.SetActive (true);
            warningObject.SetActive(true);
            m_buttonFreeIAP.interactable = true;
		} else {
			timeObject.SetActive (true);
			freeObject.SetActive (false);
			m_buttonFreeIAP.interactable = false;
            warningObject.SetActive(false);
            timeText.text = ToTimerFormat(FreeCoinIAPUtils.main.TimeLeft);
		}
	}	

	public override void ShowVideoEffect() {
        FreeCoinIAPUtils.main.DeactiveFreeIAP();
		FieldData.main.AddCoin (COIN_FREE_IAP);

		NotificationCenter.DefaultCenter.PostNotification(new Notification(this, "ChangeCoinValue", null));

		// Keys "1" to "3" carry "Video Ads", the message and false, the same layout the skip and
		// failure notices use.
		Hashtable notifyData = new Hashtable();
		notifyData.Add("1", "Video Ads");
		notifyData.Add("2", text);
		notifyData.Add("3", false);
		UIServer.main.ShowNotify(notifyData);
	}

	public override void ShowVideoSkip() {
		Hashtable notifyData = new Hashtable();
		notifyData.Add("1", "Video Ads");
		notifyData.Add("2", "Video has been skipped!");
		notifyData.Add("3", false);
		UIServer.main.ShowNotify(notifyData);
	}

	public override void ShowVideoFailed()
	{
		Hashtable notifyData = new Hashtable();
		notifyData.Add("1", "Video Ads");
		notifyData.Add("2", "Watching video failed!");
		notifyData.Add("3", false);
		UIServer.main.ShowNotify(notifyData);
	}

	/// <summary>
	/// Drops the fraction, splits the rest into hours, minutes and seconds, and pads each to two
	/// digits. Hours can grow past two digits. Example: 3725.9 becomes 3725, which is 1 h, 2 min
	/// and 5 s, giving "01:02:05".
	/// </summary>
	private string ToTimerFormat(float t){
		int n = (int)t;
		string timeFormat = string.Empty;
		
		hour = Mathf.FloorToInt (n / 3600);
		min = Mathf.FloorToInt (n % 3600 / 60);
		sec = Mathf.FloorToInt (n % 3600 % 60);
		timeFormat += hour.ToString ();
		if(timeFormat.Length < 2)
		{
			timeFormat = "0" + timeFormat;
		}
		timeFormat += ":";
		if (min.ToString ().Length < 2) {
			timeFormat += "0";
		}
		timeFormat += min.ToString ();
		timeFormat += ":";
		if (sec.ToString ().Length < 2) {
			timeFormat += "0";
		}
		timeFormat += sec.ToString ();
		return timeFormat;
	}
}
