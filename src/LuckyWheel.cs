/*
 * Runs the lucky wheel popup: starting a spin, paying out the prize and giving control back.
 * Play_LuckyWheel and Play both set isPlaying, switch the Spine ring to "run" and ask discScript
 * to spin. They differ only in how they update FreeCoinLuckyUtils. Reward(Index) handles the
 * result: it highlights items[Index], posts "SetMoney" with the coin amount for RewardLuckyUI, and
 * starts a coroutine. That coroutine resets the items, updates the free-spin state and shows the
 * reward page or a "nothing" notice. While isPlaying is true the wheel cannot be closed, including
 * by Escape.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// 	Main lucky wheel.
/// </summary>
public class LuckyWheel : MonoBehaviour
{
	public DiscScript discScript;
	public GameObject[] items;
	public SkeletonGraphic spineAround;
	public GameObject play_Btn;
	/// <summary>
	/// Set when a spin starts and cleared only by ShowNothing or ShowRewardLucky. Close_OnClick
	/// ignores the close while it is true.
	/// </summary>
	bool isPlaying = false;

	GameObject highlightObject;

	void OnEnable ()
	{
		PlayAnimationAround ("normal");
	}

    void Update()
    {
      if (Input.GetKeyDown(KeyCode.Escape))
        {
           Close_OnClick();

        }
    }

    public void Play_LuckyWheel ()
	{
        Debug.Log("Play Lucky wheel");
		isPlaying = true;
		PlayAnimationAround ("run");
		discScript.SpinWheel ();
        // Setting spin to 0 makes the result coroutines call DeActiveLucky instead of resetting
        // spin and calling ActiveFreeLucky.
        FreeCoinLuckyUtils.main.spin = 0;
	}



	void Play_LuckyDirect ()
	{
		isPlaying = true;
		PlayAnimationAround ("run");
		discScript.SpinWheel ();
        FreeCoinLuckyUtils.main.ActiveFreeLuckyNone();
    }



	public void Play ()
	{
          Play_LuckyDirect ();
	}




	/// <summary>
	/// Display reward to the player.
	/// </summary>
	/// <param name="Index">Index.</param>
	public void Reward ( int Index )
	{

		// Index must fall inside items. The switch pays out for 0 to 7, and any other valid index
		// only highlights the item and plays "finish".
		highlightObject = items[Index];

		PlayAnimationAround ("finish");
        
        int coin = 0;
		// Prizes by slot: 10, 25, 5, 50, 15, 20 and 30 coins for slots 0 to 6. Slot 7 pays
		// nothing.
		switch (Index) {
		case 0:
			coin = 10;
			highlightObject.GetComponent<Animation> ().Play ("LuckyCoin");
            Enter_Coin ( coin );
            break;
		case 1:
			coin = 25;
			highlightObject.GetComponent<Animation> ().Play ("LuckyCoin");
            Enter_Coin ( coin );
            break;
		case 2:
			coin = 5;
			highlightObject.GetComponent<Animation> ().Play ("LuckyCoin");
            Enter_Coin ( coin );
            break;
		case 3:
			coin = 50;
			highlightObject.GetComponent<Animation> ().Play ("LuckyCoin");
            Enter_Coin ( coin );
            break;
		case 4:
			coin = 15;
			highlightObject.GetComponent<Animation> ().Play ("LuckyCoin");
            Enter_Coin ( coin );
            break;

		case 5:
			coin = 20;
			highlightObject.GetComponent<Animation> ().Play ("LuckyCoin");
            Enter_Coin ( coin );
            break;
		case 6:
			coin = 30;
			highlightObject.GetComponent<Animation> ().Play ("LuckyCoin");
            Enter_Coin ( coin );
            break;
		case 7:
			highlightObject.GetComponent<Animation> ().Play ("LuckyNothing");
			Enter_Nothing ();
			break;
		}
	}


	void Enter_Coin ( int coin )
	{
		AudioAssistant.Shot ("win");

		Hashtable hash = new Hashtable ();
		hash.Add("1", coin);
		// Key "1" holds the amount. RewardLuckyUI.SetMoney stores it, so coin_reward is already
		// set when the player collects on the reward page.
		NotificationCenter.DefaultCenter.PostNotification(this, "SetMoney", hash);
		StartCoroutine (ShowRewardLucky (coin));
	}

	void Enter_SpinAgain ()
	{
		StartCoroutine (ShowAddTurn ());
	}

	void Enter_Nothing ()
	{
		AudioAssistant.Shot ("nothing");
		StartCoroutine (ShowNothing ());
	}


	public void Close_OnClick ()
	{

		// A spin or payout is still running, so the close is ignored until the result coroutine
		// clears isPlaying.
		if (isPlaying)
			return;
		
		discScript.CloseWheel ();
		PlayAnimationAround ("normal");
		AudioAssistant.main.PlayMusic ();
		isPlaying = false;
		UIServer.main.HideCurrent ();
	}



	IEnumerator ShowAddTurn ()
	{
		yield return new WaitForSeconds (1f);
        FreeCoinLuckyUtils.main.ActiveSpin();

		Hashtable hash = new Hashtable ();
		hash["1"] = "Congratulation";
		hash["2"] = "You will be rewarded 1 lucky wheel more! \n Good Luck!";
		hash["3"] = false;

		AudioAssistant.Shot ("addTurn");
		UIServer.main.ShowNotify (hash);
		Reset ();

	}




	IEnumerator ShowNothing ()
	{
        Debug.Log ("Spin" + FreeCoinLuckyUtils.main.spin);
        // The spin state is updated before the one-second wait. Example: after Play_LuckyWheel
        // spin is 0, so the lucky option is deactivated; otherwise spin is zeroed and the free
        // option is turned back on.
        if (FreeCoinLuckyUtils.main.spin == 0)
        {
            FreeCoinLuckyUtils.main.DeActiveLucky();

        }
        else
        { FreeCoinLuckyUtils.main.spin = 0;
            FreeCoinLuckyUtils.main.ActiveFreeLucky();
        }
        yield return new WaitForSeconds (1f);
		Reset ();

		Hashtable hash = new Hashtable ();
		hash["1"] = "Lucky Wheel";
		hash["2"] = "You've nothing. Please watch \n video to get more lucky wheel turns";
		hash["3"] = false;
		// isPlaying is cleared before the notice is shown, so the player can close the wheel from
		// there.
		isPlaying = false;
		UIServer.main.ShowNotify (hash);
	}



	IEnumerator ShowRewardLucky ( int coin_ )
	{
		yield return new WaitForSeconds (2f);
		Reset ();
        Debug.Log("Spin" + FreeCoinLuckyUtils.main.spin);
        if (FreeCoinLuckyUtils.main.spin == 0)
        {
            FreeCoinLuckyUtils.main.DeActiveLucky();

        }
        else
        {
            FreeCoinLuckyUtils.main.spin = 0;
            FreeCoinLuckyUtils.main.ActiveFreeLucky();
        }

        UIServer.main.ShowUniquePage("RewardLucky");
		FindObjectOfType<SetRewardUI>().SetReward(coin_.ToString());
        isPlaying = false;
               
		// The coin sound plays two seconds after the reward page appears, four seconds after
		// Reward was called.
		yield return new WaitForSeconds (2f);
        AudioAssistant.Shot("coinPickup");


    }






	void PlayAnimationAround ( string name )
	{

		// Only the starting animation fields are set, and the loop flag is always true, including
		// for "finish".
		spineAround.startingAnimation = name;
		spineAround.startingLoop = true;
	}


	void Reset ()
	{

        // Makes the play button clickable again and returns every item to its "Normal" animation,
        // which clears the prize highlight.
        play_Btn.GetComponent<Button>().interactable = true;

		for (int i = 0; i < items.Length; i++) {
			GameObject item = items[i];
			item.GetComponent<Animation> ().Play ("Normal");
		}

	}
}
