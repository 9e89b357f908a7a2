/*
 * A rewarded video here adds 3 extra moves and shows the reward popup. A skip or failure closes
 * the extra panel through UIServer.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardMoveAdsButton : UnityAdsButton {
	public ShowReward showReward;

	public override void Start() {
		base.Start();
		text = "Video completed. \n You will be rewarded 3 moves!";
	}
	
	// Update is called once per frame
	void Update () {
		UpdateUnityAds();
	}

	public override void ShowVideoEffect() {
		ShowUIReward ();
	}

	public override void ShowVideoSkip() {
		UIServer.main.Close_OnClickExtra();
	}

	public override void ShowVideoFailed()
	{
		UIServer.main.Close_OnClickExtra();
	}

	void ShowUIReward(){
		int rewardvalue = 3;
		string showvalue = "3";
		int bonusvalue = 0;

		// The moves are added before the popup is shown.
		SessionAssistant.main.AddExtraMovesAds (rewardvalue);
		showReward.SetActiveALittleBit (bonusvalue, showvalue);
		Debug.Log ("Show reward1");
	}
}
