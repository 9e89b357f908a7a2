/*
 * Tracks achievement progress and saves it as JSON under the PlayerPrefs key "GameAchieve".
 * Counters hold the progress for each kind of goal. completes lists the IDs whose goal has been
 * reached, and achievements lists the IDs whose coin reward has not been claimed, so an ID can be
 * claimed only while it is in both lists. The Update methods raise a counter, add a newly reached
 * ID to completes, show a popup and save. UpdateState draws one list row from this state, and
 * Claim pays the reward, removes the ID from achievements and saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FieldAchievement : MonoBehaviour
{
    /// <summary>
    /// The first enabled instance; set in OnEnable.
    /// </summary>
    public static FieldAchievement main;

    /// <summary>
    /// Goal thresholds; amount_achieve repeats the same values in ID order for the progress rows.
    /// </summary>
    public const int ACV_TUT_LEVEL = 10;
    public const int ACV_SPIN = 30;
    public const int ACV_20_LEVEL = 20;
    public const int ACV_40_LEVEL = 40;
    public const int ACV_50_LEVEL = 50;
    public const int ACV_DESTROYED_WEB = 500;
    public const int ACV_DESTROYED_SPIDER = 200;
    public const int ACV_CREATED_BOOK = 100;
    public const int ACV_POINT = 100000;
    public const int ACV_45_STAR = 45;
    public const int ACV_75_STAR = 75;
    public const int ACV_120_STAR = 120;
    public const int ACV_150_STAR = 150;

    /// <summary>
    /// Coins that Claim pays for each achievement.
    /// </summary>
    public const int REWARD_TUT_LEVEL = 50;
    public const int REWARD_SPIN = 80;
    public const int REWARD_20_LEVEL = 50;
    public const int REWARD_40_LEVEL = 80;
    public const int REWARD_50_LEVEL = 100;
    public const int REWARD_DESTROYED_WEB = 80;
    public const int REWARD_DESTROYED_SPIDER = 90;
    public const int REWARD_CREATED_BOOK = 50;
    public const int REWARD_POINT = 50;
    public const int REWARD_45_STAR = 50;
    public const int REWARD_75_STAR = 100;
    public const int REWARD_120_STAR = 150;
    public const int REWARD_150_STAR = 300;

    /// <summary>
    /// IDs 1 to 13; a row's GameObject name must be one of these numbers for UpdateState to work.
    /// </summary>
    public const int ACV_ID_TUT = 1;
    public const int ACV_ID_SPIN = 2;
    public const int ACV_ID_20_LEVEL = 3;
    public const int ACV_ID_40_LEVEL = 4;
    public const int ACV_ID_50_LEVEL = 5;
    public const int ACV_ID_WEB = 6;
    public const int ACV_ID_SPIDER = 7;
    public const int ACV_ID_BOOK = 8;
    public const int ACV_ID_POINT = 9;
    public const int ACV_ID_45_STAR = 10;
    public const int ACV_ID_75_STAR = 11;
    public const int ACV_ID_120_STAR = 12;
    public const int ACV_ID_150_STAR = 13;

    /// <summary>
    /// IDs whose reward has not been claimed; it starts with all 13, and Claim removes from it.
    /// </summary>
    public List<int> achievements = new List<int>();
    /// <summary>
    /// IDs whose goal has been reached; the Contains checks before each Add keep an ID from being
    /// added twice.
    /// </summary>
    public List<int> completes = new List<int>();
    /// <summary>
    /// Indexed by ID - 1, so amount_achieve[5] is 500 for ACV_ID_WEB (6); the order must follow the
    /// ID constants.
    /// </summary>
    private int[] amount_achieve = new int[] { 10, 30, 20, 40, 50, 500, 200, 100, 100000, 45, 75, 120, 150 };
    /// <summary>
    /// Highest level passed; only UpdateLevel raises it.
    /// </summary>
    public int acvLevel;
    public int acvSpin;
    public int acvDestroyedWeb;
    public int acvDestroyedSpider;
    public int acvCreatedBook;
    /// <summary>
    /// Best score in a single match, not a total.
    /// </summary>
    public int acvPoint;
    /// <summary>
    /// Running total of the stars passed to UpdateStar.
    /// </summary>
    public int acvStar;
    public Sprite hideSprite;
    public Sprite showSprite;

    void OnEnable()
    {
        // A second instance destroys its GameObject. LoadData runs after either branch, so each
        // enable reloads the saved state over the fields.
        if (main)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            main = this;
        }

        LoadData();
    }

    // Use this for initialization
    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void LoadData()
    {
        string jsonString = PlayerPrefs.GetString("GameAchieve", string.Empty);
        // No saved data: every counter is 0, all 13 IDs are unclaimed and none is complete.
        if (jsonString == string.Empty)
        {
            acvLevel = 0;
            acvSpin = 0;
            acvDestroyedWeb = 0;
            acvDestroyedSpider = 0;
            acvCreatedBook = 0;
            acvPoint = 0;
            acvStar = 0;
            achievements = new List<int>() { ACV_ID_TUT, ACV_ID_SPIN, ACV_ID_20_LEVEL, ACV_ID_40_LEVEL, ACV_ID_50_LEVEL, ACV_ID_WEB, ACV_ID_SPIDER, ACV_ID_BOOK, ACV_ID_POINT, ACV_ID_45_STAR, ACV_ID_75_STAR, ACV_ID_120_STAR, ACV_ID_150_STAR };
            completes = new List<int>() { };
        }
        else
        {
            OnePF.JSON j = new OnePF.JSON();
            j.serialized = jsonString;

            acvLevel = j.ToInt("acvLevel");
            acvSpin = j.ToInt("acvSpin");
            acvDestroyedWeb = j.ToInt("acvDestroyedWeb");
            acvDestroyedSpider = j.ToInt("acvDestroyedSpider");
            acvPoint = j.ToInt("acvPoint");
            acvStar = j.ToInt("acvStar");
            acvCreatedBook = j.ToInt("acvCreatedBook");
            achievements = new List<int>(j.ToArray<int>("achievements"));
            completes = new List<int>(j.ToArray<int>("completes"));
        }
        // Writes the data back at once, so the key exists after the first load even when nothing
        // changed.
        SaveGameAchievement();
    }

    public void SaveGameAchievement()
    {
        OnePF.JSON data = new OnePF.JSON();
        data["acvLevel"] = acvLevel;
        data["acvSpin"] = acvSpin;
        data["acvDestroyedWeb"] = acvDestroyedWeb;
        data["acvDestroyedSpider"] = acvDestroyedSpider;
        data["acvPoint"] = acvPoint;
        data["acvStar"] = acvStar;
        data["acvCreatedBook"] = acvCreatedBook;
        // The lists are stored as int arrays, and LoadData rebuilds them into lists.
        data["achievements"] = achievements.ToArray();
        data["completes"] = completes.ToArray();

        string mapString = data.serialized;
        PlayerPrefs.SetString("GameAchieve", mapString);
    }

    public void UpdateState(GameObject go)
    {
        // The row's name is its ID; a name that is not a number makes int.Parse throw.
        int key = int.Parse(go.name);
        if (completes.Contains(key))
        {
            go.transform.Find("reward").gameObject.SetActive(false);
            go.transform.Find("achieve_btn").gameObject.SetActive(true);
            go.transform.Find("Item").GetComponent<Image>().sprite = showSprite;
            go.transform.Find("Status").GetComponent<Image>().fillAmount = 1;
            // A completed row shows the goal itself as its progress, with a full bar.
            go.transform.Find("Amount").GetComponent<Text>().text = amount_achieve[key - 1] + "/";
            // A complete ID still in achievements has its reward waiting; once Claim removes it,
            // the button stays visible but is disabled.
            if (achievements.Contains(key))
            {
                go.transform.Find("achieve_btn").GetComponentInChildren<Text>().text = "Claim";
                go.transform.Find("achieve_btn").GetComponent<Button>().interactable = true;
                go.transform.Find("Coin").gameObject.SetActive(true);
            }
            else
            {
                go.transform.Find("achieve_btn").GetComponentInChildren<Text>().text = "Claimed";
                go.transform.Find("achieve_btn").GetComponent<Button>().interactable = false;
                go.transform.Find("Coin").gameObject.SetActive(false);
            }
        }
        else
        {
            go.transform.Find("achieve_btn").gameObject.SetActive(false);
            go.transform.Find("reward").gameObject.SetActive(true);
            go.transform.Find("Coin").gameObject.SetActive(true);
            go.transform.Find("Item").GetComponent<Image>().sprite = hideSprite;
            Text amount = go.transform.Find("Amount").GetComponent<Text>();
            Image status = go.transform.Find("Status").GetComponent<Image>();
            // Rows that share a counter differ only in their goal: with acvLevel 15, the 20-level
            // bar fills to 15 / 20 = 0.75 and the 40-level bar to 0.375. The float casts keep the
            // division from truncating to 0.
            switch (key)
            {
                case ACV_ID_TUT:
                case ACV_ID_20_LEVEL:
                case ACV_ID_40_LEVEL:
                case ACV_ID_50_LEVEL:
                    amount.text = acvLevel + "/";
                    status.fillAmount = (float)acvLevel / (float)amount_achieve[key - 1];
                    Debug.Log((float)acvLevel / (float)amount_achieve[key - 1]);
                    break;
                case ACV_ID_SPIN:
                    amount.text = acvSpin + "/";
                    status.fillAmount = (float)acvSpin / (float)amount_achieve[key - 1];
                    break;
                case ACV_ID_WEB:
                    amount.text = acvDestroyedWeb + "/";
                    status.fillAmount = (float)acvDestroyedWeb / (float)amount_achieve[key - 1];
                    break;
                case ACV_ID_SPIDER:
                    amount.text = acvDestroyedSpider + "/";
                    status.fillAmount = (float)acvDestroyedSpider / (float)amount_achieve[key - 1];
                    break;
                case ACV_ID_BOOK:
                    amount.text = acvCreatedBook + "/";
                    status.fillAmount = (float)acvCreatedBook / (float)amount_achieve[key - 1];
                    break;
                case ACV_ID_POINT:
                    amount.text = acvPoint + "/";
                    status.fillAmount = (float)acvPoint / (float)amount_achieve[key - 1];
                    break;
                case ACV_ID_45_STAR:
                case ACV_ID_75_STAR:
                case ACV_ID_120_STAR:
                case ACV_ID_150_STAR:
                    amount.text = acvStar + "/";
                    status.fillAmount = (float)acvStar / (float)amount_achieve[key - 1];
                    break;
            }
        }
    }

    public void Claim(int ID)
    {
        Debug.Log("Claim:" + ID);
        // Completion is not checked here; UpdateState makes the button interactable only for IDs
        // in both lists. An ID outside 1 to 13 pays nothing, but it is still removed and saved.
        switch (ID)
        {
            case ACV_ID_TUT:
                On_Coin(REWARD_TUT_LEVEL);
                break;
            case ACV_ID_SPIN:
                On_Coin(REWARD_SPIN);
                break;
            case ACV_ID_20_LEVEL:
                On_Coin(REWARD_20_LEVEL);
                break;
            case ACV_ID_40_LEVEL:
                On_Coin(REWARD_40_LEVEL);
                break;
            case ACV_ID_50_LEVEL:
                On_Coin(REWARD_50_LEVEL);
                break;
            case ACV_ID_WEB:
                On_Coin(REWARD_DESTROYED_WEB);
                break;
            case ACV_ID_SPIDER:
                On_Coin(REWARD_DESTROYED_SPIDER);
                break;
            case ACV_ID_BOOK:
                On_Coin(REWARD_CREATED_BOOK);
                break;
            case ACV_ID_POINT:
                On_Coin(REWARD_POINT);
                break;
            case ACV_ID_45_STAR:
                On_Coin(REWARD_45_STAR);
                break;
            case ACV_ID_75_STAR:
                On_Coin(REWARD_75_STAR);
                break;
            case ACV_ID_120_STAR:
                On_Coin(REWARD_120_STAR);
                break;
            case ACV_ID_150_STAR:
                On_Coin(REWARD_150_STAR);
                break;
        }
        achievements.Remove(ID);
        SaveGameAchievement();
    }

    void On_Coin(int coin)
    {
        Hashtable data = new Hashtable();
        // The coin amount goes under key "1" in the "SetMoney" notification.
        data.Add("1", coin);
        NotificationCenter.DefaultCenter.PostNotification(this, "SetMoney", data);
        // Needs a RewardLuckyUI in the scene; without one, FindObjectOfType returns null and this
        // line throws.
        FindObjectOfType<RewardLuckyUI>().OnGetCoin();
    }

    public void UpdateLevel(int lv)
    {
        // A level at or below the stored one changes nothing and skips the save.
        if (lv > acvLevel)
        {
            // Every threshold reached is checked, so skipping from 15 straight to 45 marks both
            // the 20-level and the 40-level achievements.
            if (lv >= ACV_50_LEVEL)
            {
                if (!completes.Contains(ACV_ID_50_LEVEL))
                {
                    completes.Add(ACV_ID_50_LEVEL);
                    UIServer.main.ShowAchievement("First Class Magician", "Passed level 50!");
                }
            }
            if (lv >= ACV_40_LEVEL)
            {
                if (!completes.Contains(ACV_ID_40_LEVEL))
                {
                    completes.Add(ACV_ID_40_LEVEL);
                    UIServer.main.ShowAchievement("Senior Magician", "Passed level 40!");
                }
            }
            if (lv >= ACV_20_LEVEL)
            {
                if (!completes.Contains(ACV_ID_20_LEVEL))
                {
                    completes.Add(ACV_ID_20_LEVEL);
                    UIServer.main.ShowAchievement("Junior Magician", "Passed level 20!");
                }
            }
            if (lv >= ACV_TUT_LEVEL)
            {
                if (!completes.Contains(ACV_ID_TUT))
                {
                    completes.Add(ACV_ID_TUT);
                    UIServer.main.ShowAchievement("Graduated magic school", "Completed all basic tutorial! ");
                }
            }
            // Stored only after the checks, which compare against the thresholds and not against
            // the old value.
            acvLevel = lv;
            SaveGameAchievement();
        }
    }

    public void UpdateSpin()
    {
        // Counts every spin, including those past 30; the completes check lets the unlock and the
        // popup happen once, while the save runs on every call.
        acvSpin++;
        if (acvSpin >= ACV_SPIN)
        {
            if (!completes.Contains(ACV_ID_SPIN))
            {
                CC_Interface.Current.unlock_achievement("kingspin");
                completes.Add(ACV_ID_SPIN);
                UIServer.main.ShowAchievement("God of Spin", "Spin Lucky Wheel 30 times!");
            }
        }
        SaveGameAchievement();
    }

    public void UpdateDestroyedWeb()
    {
        // Counts every call, also past 500; only the first call that reaches the goal unlocks it
        // and shows the popup.
        acvDestroyedWeb++;
        if (acvDestroyedWeb >= ACV_DESTROYED_WEB)
        {
            if (!completes.Contains(ACV_ID_WEB))
            {
                CC_Interface.Current.unlock_achievement("destroyedweb");
                completes.Add(ACV_ID_WEB);
                UIServer.main.ShowAchievement("No spider web", "Destroyed 500 spider web!");
            }
        }
        SaveGameAchievement();
    }

    public void UpdateDestroyedSpider()
    {
        // Same pattern with a goal of 200: every call is counted and saved, and the unlock happens
        // once.
        acvDestroyedSpider++;
        if (acvDestroyedSpider >= ACV_DESTROYED_SPIDER)
        {
            if (!completes.Contains(ACV_ID_SPIDER))
            {
                CC_Interface.Current.unlock_achievement("destroyedspider");
                completes.Add(ACV_ID_SPIDER);
                UIServer.main.ShowAchievement("Spider Hunter ", "Killed 200 Spiders!");
            }
        }
        SaveGameAchievement();
    }

    public void UpdateCreatedBook()
    {
        // Same pattern with a goal of 100 books.
        acvCreatedBook++;
        if (acvCreatedBook >= ACV_CREATED_BOOK)
        {
            if (!completes.Contains(ACV_ID_BOOK))
            {
                CC_Interface.Current.unlock_achievement("createdbook");
                completes.Add(ACV_ID_BOOK);
                UIServer.main.ShowAchievement("Magic Book Collector ", "Created 100 magic books!");
            }
        }
        SaveGameAchievement();
    }

    public void UpdateGreateScore(int _point)
    {
        // Keeps only the best score: 80000 and then 120000 stores 120000 and completes ID 9; a
        // later 90000 is ignored and nothing is saved.
        if (acvPoint < _point)
        {
            acvPoint = _point;
            if (_point >= ACV_POINT && !completes.Contains(ACV_ID_POINT))
            {
                CC_Interface.Current.unlock_achievement("greatscore");
                completes.Add(ACV_ID_POINT);
                UIServer.main.ShowAchievement("The great score ", "Reached 100.000 points on a match");
            }
            SaveGameAchievement();
        }
    }

    public void UpdateStar(int star)
    {
        // Stars add up across calls: 30 and then 20 makes 50, which completes the 45-star goal.
        acvStar = acvStar + star;
        // Only the top tier reached is granted on each call; jumping from 40 to 80 completes 75
        // but not 45.
        if (acvStar >= ACV_150_STAR)
        {
            if (!completes.Contains(ACV_ID_150_STAR))
            {
                CC_Interface.Current.unlock_achievement("starcollector4");
                completes.Add(ACV_ID_150_STAR);
                UIServer.main.ShowAchievement("The stars collector  4", "Collected 150 stars");
            }
        }
        else if (acvStar >= ACV_120_STAR)
        {
            if (!completes.Contains(ACV_ID_120_STAR))
            {
                CC_Interface.Current.unlock_achievement("starcollector3");
                completes.Add(ACV_ID_120_STAR);
                UIServer.main.ShowAchievement("The stars collector 3 ", "Collected 120 stars");
            }
        }
        else if (acvStar >= ACV_75_STAR)
        {
            if (!completes.Contains(ACV_ID_75_STAR))
            {
                CC_Interface.Current.unlock_achievement("starcollector2");
                completes.Add(ACV_ID_75_STAR);
                UIServer.main.ShowAchievement("The stars collector 2 ", "Collected 75 stars");
            }
        }
        else if (acvStar >= ACV_45_STAR)
        {
            if (!completes.Contains(ACV_ID_45_STAR))
            {
                CC_Interface.Current.unlock_achievement("starcollector1");
                completes.Add(ACV_ID_45_STAR);
                UIServer.main.ShowAchievement("The stars collector 1 ", "Collected 45 stars");
            }
        }
        SaveGameAchievement();
    }
}
