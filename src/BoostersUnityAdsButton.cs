/*
 * Handles rewarded-video results on top of UnityAdsButton, whose UpdateUnityAds is polled every
 * frame from Update. A finished video hides the current page and then grants the selected booster.
 * A skipped video hides the page and shows a notice, and a failed one shows the notice without
 * hiding anything.
 */
using System.Collections;
using UnityEngine;

public class BoostersUnityAdsButton : UnityAdsButton
{
    public ShowReward showReward;
    int rewardBooster;
    /// <summary>
    /// Both maps use the same keys, so a single rewardBooster value selects the notification name
    /// and the booster constant together.
    /// </summary>
    System.Collections.Generic.Dictionary<int, string> messages;
    System.Collections.Generic.Dictionary<int, int> boosters;

    public BoostersUnityAdsButton()
    {
        // -1 means no booster is selected, so ShowUIReward grants nothing.
        rewardBooster = -1;
        messages = new System.Collections.Generic.Dictionary<int, string>
        {
            {7, "updateBook"},
            {0, "updateCombo"},
            {10, "updateBat"},
        };
        boosters = new System.Collections.Generic.Dictionary<int, int>
        {
            {7, ConstantObj.MagicBook},
            {0, ConstantObj.MagicCombo},
            {10, ConstantObj.MagicBat},
        };
    }

    public override void Start()
    {
        base.Start();
    }

    void Update()
    {
        UpdateUnityAds();
    }

    public override void ShowVideoEffect()
    {
        UIServer.main.HideCurrent();
		ShowUIReward();
    }

    public override void ShowVideoSkip()
    {
		Hashtable wantResult = new Hashtable();
		wantResult.Add("1","Video Ads");
		wantResult.Add("2","Video has been skipped!");
		wantResult.Add("3",false);
        UIServer.main.HideCurrent();
		UIServer.main.ShowNotify(wantResult);
    }
		
    public override void ShowVideoFailed()
    {
		Hashtable wantResult = new Hashtable();
		wantResult.Add("1","Video Ads");
		wantResult.Add("2","Watching video failed!");
		wantResult.Add("3",false);
		UIServer.main.ShowNotify(wantResult);
    }

	void ShowUIReward()
	{
		Debug.Log("Show reward1");
		if(rewardBooster != -1)
		{
			string formatConfirmPage = "1";
			Hashtable u1 = new Hashtable();
			u1.Add("1", 1);
			// Key 7, for example, posts "updateBook" with a count of 1, adds one MagicBook booster
			// and shows the reward popup for 7.
			NotificationCenter.DefaultCenter.PostNotification(new Notification(this, messages[rewardBooster], u1));
			FieldData.main.AddBooster(new BoosterObj(boosters[rewardBooster], 1));
			showReward.SetActiveALittleBit(rewardBooster, formatConfirmPage);

		}
	}
}
