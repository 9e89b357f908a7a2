/*
 * Keeps the list of completed levels, with stars and best score, as JSON under the PlayerPrefs key
 * "GameLevel". The instance set as main in Awake loads the list and takes its length as the
 * current level, since entries are appended in completion order. CompleteLevel appends new entries
 * or raises a stored high score, then saves; the score helpers read the list. ClickOnCheat keeps a
 * running count of presses and, at certain values, overwrites the list with filler entries or
 * posts a coin grant.
 */
using System.Collections.Generic;
using System;
using OnePF;
using UnityEngine;
using System.Collections;
using System.Text;

public class FieldLevel : MonoBehaviour {

    public static FieldLevel main;
	public int level;
    public List<LevelObj> levels;
    private int count;

    void Awake()
    {
		if (main)
			DestroyImmediate (gameObject);
		else
		{
			main = this;
		}

		LoadData ();
    }

    private void LoadData()
    {
        var serialized = PlayerPrefs.GetString("GameLevel", string.Empty);
        // With no stored data the player is on level 1; otherwise level equals the number of
        // stored entries, so three entries give 3.
        if (serialized == string.Empty)
        {
			level = 1;
            levels = new List<LevelObj>();
        }
        else
        {
            var data = new JSON();
            data.serialized = serialized;
            levels = new List<LevelObj>(LevelObj.Array(data.ToArray<JSON>("levels")));
            level= levels.Count;
        }
        SaveLevel();
    }

    public void CompleteLevel(LevelObj levelObj)
    {
        // Zero-star results are not recorded. A level not yet listed (matched by lv) is appended,
        // level becomes the new count, and its stars go to FieldAchievement. A replay replaces the
        // stored entry, stars included, only when its score is higher: 900 replaces 700, but 500
        // does not.
        if (levelObj.star == 0)
            return;
        if (!levels.Contains(levelObj))
        {
           
            levels.Add(levelObj);
			level = levels.Count;
            FieldAchievement.main.UpdateStar(levelObj.star);
           
        }
        else
        {
            var index = levels.IndexOf(levelObj);
            
            if (index >= 0 && levels[index].highScore < levelObj.highScore)
            {
                    levels[index] = levelObj;
            }
        }
        SaveLevel(); 

    }

    public void SaveLevel()
    {
        JSON data = new JSON();
 
        data["levels"] = Array.ConvertAll(levels.ToArray(), lv => (JSON)lv);
        var serialize = data.serialized;
        PlayerPrefs.SetString("GameLevel", serialize);
    }

	public LevelObj getHeightScore()
	{
		// Returns the most recently appended entry; the list must not be empty.
		return levels[levels.Count - 1];
	}

	public int getScore()
	{
		int _score = 0;
		for(int i  = 0; i < levels.Count; i++)
		{
			_score += levels[i].highScore;
		}
		return _score;
	}
    /// <summary>
    /// After two seconds, replaces all progress with one entry per map in DataAssistant, each with
    /// one star and score 0.
    /// </summary>
    IEnumerator InitializeForTest()
    {
        yield return new WaitForSeconds(2f);
        levels= new List<LevelObj>();
        for (int i = 0; i < DataAssistant.main.LevelProfileMaps.Count; i++)
            levels.Add(new LevelObj(i + 1, 1, 0));
        SaveLevel();
    }

    IEnumerator InitializeForCheat(int n)
    {
        yield return new WaitForSeconds(0f);
        levels = new List<LevelObj>();
        for (int i = 0; i < n; i++)
            levels.Add(new LevelObj(i + 1, 1, 0));
        SaveLevel();
    }

    public void ClickOnCheat(GameObject go)
    {
        // BtnCheat presses add 5 and any other press subtracts 2; the last digit of the running
        // count picks the action. From 0, BtnCheat then another press gives 3, which loads 30
        // levels. 6 below 30 loads 60, 8 below 90 loads 90, and any count ending in 9 posts
        // SetMoney with 10000 and calls OnGetCoin. Negative counts never match, because the C#
        // remainder keeps the sign.
        if (go.name == "BtnCheat")
        {
            count += 5;
        }else
        {
            count -= 2;
        }
        Debug.Log("Count: " + count);
        if (count % 10 == 3 && count < 30)
        {
            StartCoroutine("InitializeForCheat", 30);
        }
        if (count % 10 == 6 && count < 30)
        {
            StartCoroutine("InitializeForCheat", 60);
        }
        if (count % 10 == 8 && count < 90)
        {
            StartCoroutine("InitializeForCheat", 90);
        }
        if (count % 10 == 9)
        {
            Hashtable data = new Hashtable();
            data.Add("1", 10000);
            NotificationCenter.DefaultCenter.PostNotification(this, "SetMoney", data);
            FindObjectOfType<RewardLuckyUI>().OnGetCoin();
        }
    }
}
