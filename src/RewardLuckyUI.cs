/*
 * Reward popup for the lucky wheel. It stores the coin amount from the latest "SetMoney"
 * notification. When the player taps Get, it credits those coins with a flying-coin animation,
 * restarts the music and hides all UI pages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class RewardLuckyUI : MonoBehaviour
{
    public GameObject coin_object;
    /// <summary>
    /// This default of 20 is paid if no "SetMoney" notification arrived before collection.
    /// </summary>
    int coin_reward = 20;

    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "SetMoney");
        coin_object.SetActive(false);    
    }

    public void SetMoney (Notification receivedData)
	{
		// Key "1" must hold a boxed int; each new notification overwrites the previous amount.
		coin_reward = (int)receivedData.data["1"];
	}

    public void OnClick_Get()
    {
        OnGetCoin();
        AudioAssistant.main.PlayMusic();
		UIServer.main.HideAll ();
    }

    public void OnGetCoin()
    {
        coin_object.SetActive(true);
        coin_object.GetComponentInChildren<Text>().text = "+" + coin_reward.ToString();
        coin_object.GetComponent<Animation>().Play("Fly_Coin");
        AudioAssistant.Shot("purchase");
        // The coins are credited through FieldData first, then "ChangeCoinValue" is posted so coin
        // displays can refresh.
        FieldData.main.AddCoin(coin_reward);
		NotificationCenter.DefaultCenter.PostNotification(new Notification (this , "ChangeCoinValue", null));
    }

    void Finish_GetCoin()
    {
        coin_object.SetActive(false);

    }

    public void ShotCoinSound()
    {
        // The coroutine is started by name, so the pickup sound plays two seconds after the call
        // and can be stopped by that name.
        StartCoroutine("OnCoinSound");
    }

    IEnumerator OnCoinSound()
    {
        yield return new WaitForSeconds(2f);
        AudioAssistant.Shot("coinPickup");
    }

    void Update()
    {
     
    }
}
