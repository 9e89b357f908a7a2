/*
 * A completed video shows the reward popup with no arguments. A skip hides it and shows the win
 * without a reward. A failure does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardSpecialAdsButton : UnityAdsButton {
	public ShowReward showreward;

	public override void Start() {
		base.Start();
		text = "Video completed. \n You will be rewarded 10 seconds!";
	}
	
	// Update is called once per frame
	void Update () {
		UpdateUnityAds();
	}

	public override void ShowVideoEffect() {
		ShowUIReward ();
	}

	/// <summary>
	/// The popup is hidden before the win screen is shown.
	/// </summary>
	public override void ShowVideoSkip() {
		showreward.SetActive(false);
		SessionAssistant.main.ShowWinWithoutReward();
	}

	public override void ShowVideoFailed()
	{

	}

	void ShowUIReward(){
		int rewardvalue = 5;
		int bonusvalue = 1;
		string showvalue = "1";

		showreward.SetActiveALittleBit ();
	}
}
