/*
 * A rewarded video here grants a lucky-wheel spin. On completion the button is disabled and
 * greyed, the LuckyWheel in the scene spins, and FreeCoinLuckyUtils is reset. A skip or failure
 * shows a notice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FreeLuckyUnityAdsButton : UnityAdsButton {
	private Text Text;

	public override void Start() {
		base.Start();
		text = "Video completed. \n You will be rewarded 1 lucky wheel!";
	}
	
	// Update is called once per frame
	void Update () {
		UpdateUnityAds();
	}

	public override void ShowVideoEffect() {
        // Turned off here; nothing in this class turns it back on.
        m_Button.interactable = false;
	    m_Button.GetComponentInChildren<Text>().color = Color.gray;
		GameObject.FindObjectOfType<LuckyWheel> ().Play_LuckyWheel ();
		FreeCoinLuckyUtils.main.Reset ();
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
}
