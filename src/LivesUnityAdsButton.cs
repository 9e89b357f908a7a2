/*
 * A rewarded-video button for a life, shown only while the "canFreeLive" pref is "yes". Completion
 * ends the free offer, adds one life and hides both this button and the current UI.
 */
using UnityEngine;
using System.Collections;



public class LivesUnityAdsButton : UnityAdsButton {
    void OnEnable() {
        Debug.Log("OnEnable Live");
        // A missing key reads as an empty string, so the button hides itself.
        if (PlayerPrefs.GetString("canFreeLive") == "yes") {
            gameObject.SetActive(true);
        } else {
            gameObject.SetActive(false);
        }
    }

    public override void Start() {
        base.Start();
        text = "Video completed. \n You will be rewarded 5 lives!";
    }

    // Update is called once per frame
    void Update() {
        UpdateUnityAds();
    }


    public override void ShowVideoEffect()
	{
        GameObject.FindObjectOfType<FreeLiveUtils>().DeactiveFreeLive();
        // One more life, capped at 5: 3 becomes 4, and 5 stays 5.
        int tempLife = Mathf.Min(LivesUtil.LifeCounter + 1, 5);
        FieldData.main.UpdateLive(tempLife);

        this.gameObject.SetActive(false);
        UIServer.main.HideCurrent();
    }

    public override void ShowVideoSkip() {
        Hashtable notifyData = new Hashtable();
        notifyData.Add("1", "Video Ads");
        notifyData.Add("2", "Video has been skipped!");
        notifyData.Add("3", false);
        UIServer.main.ShowNotify(notifyData);
    }

    public override void ShowVideoFailed() {
        Hashtable notifyData = new Hashtable();
        notifyData.Add("1", "Video Ads");
        notifyData.Add("2", "Watching video failed!");
        notifyData.Add("3", false);
        UIServer.main.ShowNotify(notifyData);
    }


	
}
