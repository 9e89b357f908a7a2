using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// The kit's hub behind CC_Sale, CC_FPS and CC_KeepObjects: store, video ads, analytics and the
/// remote values. It lives on the kept object of the first scene. No remote config is reachable, so
/// the remote cooldowns answer at once with their readers' own defaults.
/// </summary>
public class CC_Interface : MonoBehaviour
{
    public static CC_Interface Current;

    // remote config, in minutes
    public float timeToWatchFree;
    public float timeToWatchSpin;

    // filled by CC_Sale from the cross-promotion feed
    public bool SaleState;
    public int propo_sale;
    public List<string> linkApp = new List<string>();
    public List<string> linkIcon = new List<string>();
    public string NamePush = string.Empty;
    public string UrlIconPush = string.Empty;
    public string UrlPush = string.Empty;
    public bool PushState;

    /// <summary>
    /// Coin pack sizes by pack number 1..6, as the shop shows them.
    /// </summary>
    int[] numeral = new int[] { 100, 550, 1200, 2500, 6600, 14200 };

    void Awake()
    {
        Current = this;
        timeToWatchFree = 1440;
        timeToWatchSpin = 480;
    }

    #region store
    /// <summary>
    /// Asks the store for the product of the button that was pressed: a RemoveAdsPurchaseButton
    /// sells ad removal 1..3, an IAPPurchaseButton coin pack 1..6. Only an approved purchase is
    /// credited.
    /// </summary>
    public void PurchaseItem(int id)
    {
        GameObject asker = EventSystem.current.currentSelectedGameObject;
        bool removeAds = asker && asker.GetComponent<RemoveAdsPurchaseButton>();
        UIServer.main.ShowLoadingIAP();
        Billing.Purchase((removeAds ? "removeads_" : "coinpack_") + id, delegate (bool approved)
        {
            UIServer.main.HideLoadingIAP();
            if (!approved)
                return;
            if (removeAds)
                RemoveAds.main.BuyRemoveAdsSuccess(id);
            else
            {
                int coins = numeral[id - 1];
                if (SaleState)
                    coins = coins * (100 + propo_sale) / 100;
                FieldData.main.AddCoin(coins);
                NotificationCenter.DefaultCenter.PostNotification(new Notification(this, "ChangeCoinValue", null));
            }
        });
    }

    public void RestorePurchase()
    {
        Billing.Restore(delegate (string[] products) { Debug.Log("Restored " + products.Length + " purchases"); });
    }

    /// <summary>
    /// Coins are spent by the shop itself; the store only hears of it.
    /// </summary>
    public void SpendVirtualCurrency(string itemId)
    {
        Debug.Log("Analytics: spend_virtual_currency " + itemId);
    }
    #endregion

    #region ads and cross-promotion
    /// <summary>
    /// Plays a video; its result goes to the UnityAdsButton that was pressed, as VideoComplete,
    /// VideoSkip or VideoFailed.
    /// </summary>
    public void ShowVideoAd(int id)
    {
        GameObject asker = EventSystem.current.currentSelectedGameObject;
        VideoAds.Show("video_" + id, delegate (string result)
        {
            if (asker)
                asker.SendMessage(result == "finished" ? "VideoComplete" : result == "skipped" ? "VideoSkip" : "VideoFailed", SendMessageOptions.DontRequireReceiver);
        });
    }

    public void clickMoreGame()
    {
        if (linkApp.Count > 0)
            Application.OpenURL(linkApp[0]);
    }
    #endregion

    #region analytics
    public void unlock_achievement(string id)
    {
        Debug.Log("Analytics: unlock_achievement " + id);
    }

    public void tutorial_complete(string id)
    {
        Debug.Log("Analytics: tutorial_complete " + id);
    }
    #endregion
}
