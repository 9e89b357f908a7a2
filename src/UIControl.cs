/*
 * Runs the shop screen. At Awake it loads shop items from the Data/ShopData JSON text asset. Start
 * fills the booster panels and the coin panels after a short delay. OnClick_BuyItem handles
 * purchases. A purchase checks the coin balance, adds the booster to FieldData and deducts the
 * price. It then posts notifications so the counters refresh, applies move, time or life effects,
 * and in the Game scene resets the board's booster state. Finally it shows the purchase popup and
 * saves. Clicked buttons and the second booster panel find their items by GameObject name, which
 * must equal an item id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class UIControl : MonoBehaviour
{
    /// <summary>
    /// Items in file order; shopObjects are filled by position in this list.
    /// </summary>
    List<ShopItem> items = new List<ShopItem>();
    /// <summary>
    /// Same items keyed by id for purchase lookups; a duplicate id in the data makes Add throw
    /// while loading.
    /// </summary>
    Dictionary<string, ShopItem> itemDictionary = new Dictionary<string, ShopItem>();
    public Sprite[] sprites;
    public GameObject[] shopObjects;
    public GameObject[] shopObjects1;
    public GameObject[] coinObjects;
    public ShowPurchase showPurchase;
    public GameObject coinPanel;
    public GameObject boosterPanel;
    public GameObject saleLabel;

    RectTransform coinRect;
    RectTransform boosterRect;
    /// <summary>
    /// Coin amounts and price labels are parallel arrays read by coin panel position, so
    /// coinObjects may hold at most six entries.
    /// </summary>
    int[] numeral = new int[] { 100, 550, 1200, 2500, 6600, 14200 };
    string[] prizes = new string[] { "$0,99", "$4,99", "$9,99", "$19,99", "$49,99", "$99,99" };

    /// <summary>
    /// Maps a booster type to the notification that its counter listens for; for example, type 6
    /// posts "updateBat", which UpdateNumberBat handles.
    /// </summary>
    Dictionary<int, string> messages = new Dictionary<int, string>
    {
        {3, "updateWand"},
        {10, "updateBroom"},
        {2, "updateFreeMove"},
        {4, "updateWizard"},
        {1, "updateBook"},
        {5, "updateCombo"},
        {6, "updateBat"}
    };

    #region Unity method

    void Awake()
    {
        // Loading in Awake means the items are ready before Start begins Initialize.
        LoadItemData();
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(Initialize());
    }
    // Update is called once per frame
    void Update()
    {
    }

    Dictionary<string, GameObject> shopObjectDictionary = new Dictionary<string, GameObject>();

    public void siblingCoinPanel()
    {
    }

    #endregion

    #region Method

    public void siblingBoosterPanel()
    {
    }

    #endregion

    #region Unity Method ShopUI

    public void OnClick_BuyItem(GameObject go)
    {
        string id = go.name;
        // A name that matches no item id throws KeyNotFoundException.
        ShopItem shopitem = itemDictionary[id];
        int price = shopitem.prize;

        // Without enough coins the coin shop opens and nothing is bought or charged.
        if (price > FieldData.main.coin)
        {
            UIServer.main.ShowCoinShopPopup();
            return;
        }

        // spend coin
        CC_Interface.Current.SpendVirtualCurrency(shopitem.id);

        int boosterId = shopitem.type;
        BoosterObj buyObj = new BoosterObj(boosterId, shopitem.number);

        FieldData.main.AddBooster(buyObj);

        // getItem
        int bias = FieldData.main.boosters.Find(delegate(BoosterObj b) { return b.id == boosterId; }).number;

        // reduce coin
        FieldData.main.coin -= price;

        // update coinBooster
        NotificationCenter.DefaultCenter.PostNotification(new Notification(this, "ChangeCoinValue", null));

        // update boosterUI
        if (messages.ContainsKey(boosterId))
        {
            // The new total travels under key "1" for the counter's updateNumber.
            Hashtable userInfo = new Hashtable { { "1", bias } };
            NotificationCenter.DefaultCenter.PostNotification(new Notification(this, messages[boosterId], userInfo));
        }
        else if (boosterId == 11)
        {
            // Extra moves and extra time have no counter and are applied only during a game.
            if(LoadingScene.CURRENT_SCENE == "Game")
            	SessionAssistant.main.AddExtraMoves(new BoosterObj(11, shopitem.number));
        }
        else if (boosterId == 7)
        {
            if(LoadingScene.CURRENT_SCENE == "Game")
            	SessionAssistant.main.AddExtraTime(new BoosterObj(7, shopitem.number));
        }
        else if (boosterId == ConstantObj.Live)
        {
            // A life purchase always adds 5, whatever the item's number.
            int number = 5;
            FieldData.main.UpdateLive(number);
        }
        else if (boosterId == ConstantObj.Gift)
        {
            NotificationCenter.DefaultCenter.PostNotification(new Notification(this, "BuyDailyGift", null));
        }

        // In a game, booster selection is cleared, boosters are re-enabled and open popups are
        // hidden before the purchase popup shows.
        if(LoadingScene.CURRENT_SCENE == "Game") 
        {
        	ControlAssistant.main.useBooster = false;
        	GamePlayUI.main.EnableBooster();
        	UIServer.main.HideAll();
        }

        AudioAssistant.Shot("purchase");
        // Show popup purchase
        showPurchase.SetActive(true);
        showPurchase.SetSprite(shopitem.type.ToString(), shopitem.number, shopitem.type);

        // Save
        FieldData.main.SaveGameData();
    }
    #endregion

    #region loadData

    void LoadItemData()
    {
        string path = string.Empty;

        // Android builds use persistentDataPath, other platforms use dataPath.
        if (Application.platform == RuntimePlatform.Android)
            path = Application.persistentDataPath + "/Resources/Data";
        else
            path = Application.dataPath + "/Resources/Data";
        DirectoryInfo dir = new DirectoryInfo(path);

        // A coroutine started by name runs its body up to the first yield right away, so the item
        // list and dictionary are filled during Awake.
        StartCoroutine("LoadShopData", path);


    }

    System.Collections.IEnumerator LoadShopData(string path)
    {
        TextAsset textAsset = Resources.Load<TextAsset>("Data/ShopData");
        string jsonString = textAsset.text;

        var js = new OnePF.JSON();
        js.serialized = jsonString;
        // Parses the "items" array of the JSON into ShopItem objects.
        var list = ShopItem.Array(js.ToArray<OnePF.JSON>("items"));
        items = new List<ShopItem>(list);
        for (int i = 0; i < list.Length; i++)
            {
                itemDictionary.Add(list[i].id, list[i]);
            }
        yield return null;
    }
    #endregion

    #region initData

    System.Collections.IEnumerator Initialize()
    {

        // Waits 0.2 s of scaled time before writing the labels.
        yield return new WaitForSeconds(0.2f);

        // Each shopObjects[k] shows items[k], so the panel order must follow the item order in the
        // data.
        for (int i = 0; i < shopObjects.Length; i++)
        {
            int k = i;

            shopObjects[k].transform.Find("Text").GetComponentInChildren<Text>(true).text = items[k].number.ToString();
            GameObject btn = shopObjects[k].transform.Find("Shop_Btn").gameObject;
         	btn.GetComponentInChildren<Text>(true).text = items[k].prize.ToString();
            
         	// A bonus of 0 hides the badge; a bonus of 20 shows "20%\n EXTRA".
         	if (items[k].bonus == 0)
            {
                shopObjects[k].transform.Find("Bonus").gameObject.SetActive(false);
            }
            else
            {
                shopObjects[k].transform.Find("Bonus").gameObject.GetComponentInChildren<Text>(true).text = items[k].bonus.ToString() + "%\n EXTRA";
            }
        }

        // These panels are matched to items by name instead of position.
        for (int i = 0; i < shopObjects1.Length; i++)
        {
            int k = i;
            string id = shopObjects1[k].name;
            ShopItem shopItem = items.Find(delegate(ShopItem t) { return t.id == id; } );

            shopObjects1[k].transform.Find("Text").GetComponentInChildren<Text>(true).text = shopItem.number.ToString();
            GameObject btn = shopObjects1[k].transform.Find("Shop_Btn").gameObject;
            btn.GetComponentInChildren<Text>(true).text = shopItem.prize.ToString();
            
            if (shopItem.bonus == 0)
            {
                shopObjects1[k].transform.Find("Bonus").gameObject.SetActive(false);
            }
            else
            {
                shopObjects1[k].transform.Find("Bonus").gameObject.GetComponentInChildren<Text>(true).text = shopItem.bonus.ToString() + "%\n EXTRA";
            }
        }

        // Sale percentage and on/off state come from CC_Interface.Current.
        int saleOff = (int)CC_Interface.Current.propo_sale;
        bool enableSaleOff = CC_Interface.Current.SaleState;

        for (int i = 0; i < coinObjects.Length; i++)
        {
            int k = i;
            // text
            if (!enableSaleOff)
            {
                // N0 adds group separators; for example, 14200 shows as "14,200" under an English
                // culture.
                coinObjects[k].transform.Find("Text").GetComponent<Text>().text = numeral[k].ToString("N0");
                coinObjects[k].transform.Find("Text_SaleOff").gameObject.SetActive(false);
                coinObjects[k].transform.Find("Bonus").gameObject.SetActive(false);
                coinObjects[k].transform.Find("BonusText").gameObject.SetActive(false);
            }
            else
            {
                // Integer math gives the boosted amount; with a 20% sale, 550 * 120 / 100 = 660 is
                // shown, and the plain 550 goes to Text_SaleOff.
                coinObjects[k].transform.Find("Text").GetComponent<Text>().text = ((numeral[k] * (100 + saleOff)) / 100).ToString("N0");
                coinObjects[k].transform.Find("Text_SaleOff").GetComponent<Text>().text = numeral[k].ToString("N0");
                coinObjects[k].transform.Find("BonusText").GetComponent<Text>().text = "+ " + saleOff.ToString() + "%";
            }

            // change buy button
            var btn = coinObjects[k].transform.Find("Buy_Btn").gameObject;
            // The price label is fixed per position and does not change with the sale.
            btn.GetComponentInChildren<Text>(true).text = prizes[k];
        }
        // The sale label is optional; when present it shows the percentage during a sale and is
        // hidden otherwise.
        if (saleLabel)
        if(enableSaleOff)
            saleLabel.GetComponentInChildren<Text>(true).text = "Sale Off " + saleOff.ToString() + "%";
        else saleLabel.SetActive(false);
    }
    #endregion

}
