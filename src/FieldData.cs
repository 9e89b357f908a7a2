/*
 * Keeps the player's saved profile (id, name, coins, lives, spin count, owned boosters, per-level
 * rewards and tutorial levels) as one JSON string under the PlayerPrefs key "GameData". The
 * instance that registers itself in the static main during Awake loads the profile, creating
 * defaults on first run. Most mutators change the in-memory fields or lists and then call
 * SaveGameData to rewrite the whole string. Level-dependent queries read the current level from
 * DataAssistant.main.levelProfile. BoosterObj, LevelObj and RewardObj are the stored records; each
 * converts to and from JSON and compares equal on one key field.
 */
using System.Collections.Generic;
using System;

using OnePF;
using UnityEngine;

public class FieldData : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to wake; any later instance destroys its own game object in Awake.
	/// </summary>
	public static FieldData main = null;

	public int coin;
	public int live;
    public List<BoosterObj> boosters;

	public string id;
	public string username;
	public int spin;
    public List<RewardObj> rewards;
    public List<int> tutorials;

	public static bool unable = false;

    public int lifeCounter;

    void Awake()
    {
		// If another instance already holds main, this object is destroyed at once; LoadData below
		// still runs in both cases.
		if (main)
			DestroyImmediate (gameObject);
		else
		{
			main = this;
		}

		LoadData ();

		unable = false;

    }


    // Use this for initialization
    void Start () 
	{

        DataAssistant.main.Initialize();

		//Load life
		live = PlayerPrefs.GetInt ("LifeCounter", 5);

	}
	
	// Update is called once per frame
	void Update ()
	{
        
	}

	#region Game Data
	public void LoadData()
	{
		var serialized = PlayerPrefs.GetString ("GameData", string.Empty);
		// A missing or empty "GameData" string means first run: a random id from 0 to 999 (the
		// integer Random.Range excludes 1000), name "User" plus that id, MAX_COIN coins, 5 lives,
		// 1 spin, no boosters, and the fixed reward and tutorial tables.
		if (serialized == string.Empty) 
		{
			id = UnityEngine.Random.Range (0, 1000).ToString();
			username = "User" + id;
			coin = MAX_COIN;
			live = 5;
			spin = 1;
            boosters = new List<BoosterObj>();

			// Each entry pairs a level number with a booster constant; enableReward and
			// RemoveReward find entries by level.
			rewards = new List<RewardObj> 
			{
					new RewardObj(6, ConstantObj.MagicBroom),
					new RewardObj(7, ConstantObj.FreeMove),
					new RewardObj(8, ConstantObj.MagicWand),
					new RewardObj(9, ConstantObj.MagicBat),
					new RewardObj(44, ConstantObj.MagicBook),
					new RewardObj(47, ConstantObj.LuckyWheel),
					new RewardObj(54, ConstantObj.MagicBook),
					new RewardObj(68, ConstantObj.MagicWand),
					new RewardObj(86, ConstantObj.MagicWizard),
			};

			// Levels on which isTutorial reports true; RemoveTutorial deletes entries from this
			// list.
			tutorials = new List<int> 
			{
				1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 15, 26
			};
		} 
		else 
		{
			var data = new JSON ();
			data.serialized = serialized;
			id= data.ToString ("id");
			username = data.ToString ("username");
			coin = data.ToInt ("coin");
			live = data.ToInt ("live");
			spin = data.ToInt ("spin");
			boosters = new List<BoosterObj> (BoosterObj.Array (data.ToArray<JSON> ("boosters")));
			rewards = new List<RewardObj> (RewardObj.Array (data.ToArray<JSON> ("rewards")));
			tutorials = new List<int> (data.ToArray<int> ("tutorials"));
		}

		// Saving right after loading writes the defaults, so the next launch takes the JSON
		// branch.
		SaveGameData ();
	}

	/// <summary>
	/// Rebuilds the whole profile and overwrites "GameData". Lives come from LivesUtil.LifeCounter
	/// rather than the live field, which is why SubtractLive and UpdateLive set both.
	/// </summary>
	public void SaveGameData()
	{

		JSON data = new JSON ();
		data ["id"] = id;
		data ["username"] = username;
		data ["coin"] = coin;
		data ["live"] = LivesUtil.LifeCounter;
		data ["spin"] = spin;
		data ["boosters"] = Array.ConvertAll (boosters.ToArray (), b => (JSON)b);
		data ["rewards"] = Array.ConvertAll (rewards.ToArray (), rw => (JSON)rw);
		data ["tutorials"] = tutorials.ToArray ();

		var serialize = data.serialized;
		PlayerPrefs.SetString ("GameData", serialize);
	}

    /// <summary>
    /// IndexOf matches by booster id only (see BoosterObj.Equals), so an existing stack is replaced
    /// by a new object with the summed count: holding id 3 ×2 and adding id 3 ×1 gives id 3 ×3.
    /// Nothing is saved here.
    /// </summary>
    public void AddBooster(BoosterObj booster)
    {
        int index = -1;
        index = boosters.IndexOf(booster);
        if (index != -1)
        {
            var number = boosters[index].number + booster.number;
            boosters[index] = new BoosterObj(booster.id, number);

        }
        else
        {
            boosters.Add(booster);
        }
    }

	/// <summary>
	/// Negative ids are ignored. RewardObj equality compares only lv, so the entry removed is the
	/// one for the current level, whichever booster it holds; id only decides whether removal
	/// happens and is logged.
	/// </summary>
	public void RemoveReward(int id)
    {
        if (id < 0)
            return;

        Debug.Log("Remove: " + id);
		rewards.Remove(new RewardObj(DataAssistant.main.levelProfile.level, id));
		SaveGameData ();
    }
    
    /// <summary>
    /// Returns the count held for a booster id, or -1 when no stack with that id exists.
    /// </summary>
    public int getBooster(int id)
    {
        int index = boosters.FindIndex((BoosterObj b) =>
        {
            return b.id == id;
        });

        if (index == -1)
            return index;
        return boosters[index].number;

    }

	public void AddCoin(int _coin)
	{
		coin += _coin;
		SaveGameData ();
    }

	/// <summary>
	/// Add the spin.
	/// </summary>
	/// <param name="spin">Spin number.</param>
	public void AddSpin(int spin)
	{
		// The argument replaces the stored spin count rather than adding to it; while the Menu
		// scene is current the lucky-wheel helper's count is updated too.
		this.spin = spin;
        if (LoadingScene.CURRENT_SCENE == "Menu")
        {
            FreeCoinLuckyUtils.main.spin = spin;
        }
        PlayerPrefs.SetInt("spin", 1);
        SaveGameData ();

	}

	public void SubSpin(int spin)
	{
		// Resets spin to 0 whatever the argument is.
		this.spin = 0;
		SaveGameData ();
	}

    /// <summary>
    /// Returns -1 when the booster is not held or the request exceeds the held count, otherwise the
    /// count left; at 0 the stack is removed and 0 returned. Holding 3 and spending 2 leaves and
    /// returns 1. Matching is by id; nothing is saved here.
    /// </summary>
    public int DecreaseBooster(BoosterObj booster)
    {
        int index = -1;
        index = boosters.IndexOf(booster);
        if (index == -1)
            return index;

        if (boosters[index].number < booster.number)
            return -1;

        var number = boosters[index].number - booster.number;
        if (number != 0)
        {
            boosters[index].number = number;
            return number;
        }
        else
        {
            boosters.Remove(booster);
            return 0;
        }
    }
    public void RemoveTutorial(int level, BoosterObj boosterObj)
    {

        // A tutorial is cleared only for the current level, when it is still listed and the player
        // holds no booster with boosterObj's id. Nothing is saved here.
        if (tutorials.Contains(level) && !boosters.Contains(boosterObj) && level == DataAssistant.main.levelProfile.level)
        {
            tutorials.Remove(level);
        }
    }
	public void SubtractLive()
	{
		
		// Starts from the shared LivesUtil.LifeCounter, not this object's field: 3 becomes 2 in
		// both, while 0 stays 0. The count and a fresh timestamp go to PlayerPrefs, and
		// "RunningGameTimeToAdd" is reset to 0.
		live = LivesUtil.LifeCounter;
		if(live > 0)
		{
			LivesUtil.LifeCounter = --live;
		}
		PlayerPrefs.SetInt ("LifeCounter", live);
		PlayerPrefs.SetInt ("RunningGameTimeToAdd", 0);
		PlayerPrefs.SetString ("TimeSpent_OnApplicationPause", UnbiasedTime.Instance.Now ().ToString());
		SaveGameData ();
	}
	public void UpdateLive(int number)
	{
		// Sets lives to an absolute value with the same PlayerPrefs bookkeeping as SubtractLive,
		// but without its zero check.
		live =  number;
        LivesUtil.LifeCounter = number;
		PlayerPrefs.SetInt ("LifeCounter", live);
		Debug.LogWarning ("Update live"+live);
		PlayerPrefs.SetString ("TimeSpent_OnApplicationPause", UnbiasedTime.Instance.Now ().ToString());
		PlayerPrefs.SetInt ("RunningGameTimeToAdd", 0);
		SaveGameData ();
	}
	/// <summary>
	/// Starting coins for a new profile; AddCoin does not clamp to it.
	/// </summary>
	public const int MAX_COIN = 200;

    public int enableReward()
    {
        // Returns the booster of the first reward whose level equals the current level, or -1; on
        // level 44 this yields ConstantObj.MagicBook.
        foreach (RewardObj obj in rewards)
        {
            if (obj.lv == DataAssistant.main.levelProfile.level)
                return obj.booster;
                
        }
        return -1;
    }

    public bool isTutorial()
    {
        if (!(tutorials.Contains(DataAssistant.main.levelProfile.level)))
        {
            return false;
        }
        return true;
    }
	#endregion

}

/// <summary>
/// A booster id and how many the player holds. Two instances are equal when their ids match,
/// whatever their counts, which lets the list lookups above find a stack by id.
/// </summary>
public class BoosterObj
{
    public int id;
    public int number;

    public BoosterObj(int id, int number)
    {
        this.id = id;
        this.number = number;
    }

    public static implicit operator JSON(BoosterObj value)
    {
        return new JSON
        {
            ["id"] = value.id,
            ["number"] = value.number
        };
    }

    public static explicit operator BoosterObj(JSON value)
    {
        return new BoosterObj(value.ToInt("id"), value.ToInt("number"));
    }
    /// <summary>
    /// Converts each JSON element through the explicit cast, keeping order.
    /// </summary>
    public static BoosterObj[] Array(JSON[] array)
    {
        List<BoosterObj> results = new List<BoosterObj>();
        for (var i = 0; i < array.Length; ++i)
        {
            results.Add((BoosterObj)array[i]);
        }
        return results.ToArray();
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        // The cast throws InvalidCastException when obj is not a BoosterObj.
        BoosterObj item = (BoosterObj)obj;
        return id == item.id;

    }
}
/// <summary>
/// A completed level's stars and best score; equality uses only lv, so FieldLevel finds a level by
/// its number.
/// </summary>
public class LevelObj
{
    public int lv;
    public int star;
    public int highScore;


    public LevelObj(int lv, int star, int highScore)
    {
        this.lv = lv;
        this.star = star;
        this.highScore = highScore;


    }

    public static implicit operator JSON(LevelObj value)
    {
        return new JSON
        {
            ["lv"] = value.lv,
            ["star"] = value.star,
            ["highScore"] = value.highScore
        };
    }

    public static explicit operator LevelObj(JSON value)
    {
        return new LevelObj(value.ToInt("lv"), value.ToInt("star"), value.ToInt("highScore"));
    }
    public static LevelObj[] Array(JSON[] array)
    {
        List<LevelObj> results = new List<LevelObj>();
        for (var i = 0; i < array.Length; ++i)
        {
            results.Add((LevelObj)array[i]);
        }
        return results.ToArray();
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        LevelObj item = (LevelObj)obj;
        return lv == item.lv;

    }
}

/// <summary>
/// A booster granted on a given level; equality uses only lv, so Remove matches by level alone.
/// </summary>
public class RewardObj
{
    public int lv;
    public int booster;

    public RewardObj(int lv, int booster)
    {
        this.lv = lv;
        this.booster = booster;

    }

    public static implicit operator JSON(RewardObj value)
    {
        return new JSON
        {
            ["lv"] = value.lv,
            ["booster"] = value.booster
        };
    }

    public static explicit operator RewardObj(JSON value)
    {
        return new RewardObj(value.ToInt("lv"), value.ToInt("booster"));
    }
    public static RewardObj[] Array(JSON[] array)
    {
        List<RewardObj> results = new List<RewardObj>();
        for (var i = 0; i < array.Length; ++i)
        {
            results.Add((RewardObj)array[i]);
        }
        return results.ToArray();
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        RewardObj item = (RewardObj)obj;
        return lv == item.lv;

    }
}
