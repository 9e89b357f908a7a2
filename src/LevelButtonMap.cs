/*
 * Links the level map to the game's level data: it registers itself as the map's progress manager,
 * handles level-reached and level-selected events, and on Start chooses how the map opens from
 * static flags. Reaching a level loads that level's profile into DataAssistant and shows the level
 * popup 0.7 seconds later, clearing the flags. Reaching MAX_LEVEL shows the coming-soon panel
 * instead. Star counts are read from FieldLevel.main.levels by 1-based level number. Event
 * handlers are attached only while the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelButtonMap : MonoBehaviour, IMapProgressManager
{    
    private bool _isShow;
    /// <summary>
    /// These static flags outlive scene loads. Initialize reads them, and the popup coroutines
    /// reset the two map flags.
    /// </summary>
    public static bool reachMapFlag = false;
    public static bool rewardLuckyWheel = false;
    public static bool gotoMapFlag = false;
    public static int rateAmount;
    public int rated;
    public int SelectedLevelNumber;

    public GameObject buttonEffect;

    public GameObject comingSoon;
    public const int MAX_LEVEL = 91;
    private int _levelNumber = 1;
    private int _starsCount = 1;

    public void Awake()
    {
        // Registration happens in Awake, so it is in place before Start drives the map.
        LevelsMap.OverrideMapProgressManager(this);
        rated = PlayerPrefs.GetInt("rated",0);
    }


    public void OnEnable()
    {
        LevelsMap.LevelSelected += OnLevelSelected;
        LevelsMap.LevelReached += OnLevelReached;
    }

    public void OnDisable()
    {
        LevelsMap.LevelSelected -= OnLevelSelected;
        LevelsMap.LevelReached -= OnLevelReached;
    }

    void OnLevelReached(object sender, LevelReachedEventArgs e)
    {
        Debug.LogWarning("next third Number: "+e.Number);
        Debug.Log(string.Format("Level {0} reached.", e.Number));
        if(e.Number == MAX_LEVEL)
        {
            StartCoroutine(ShowComingSoon());
            return;
        }
        // With 90 level profiles, numbers from 0 to 90 pass this check. Number 91 never reaches
        // it, because the MAX_LEVEL branch returns first.
        if (e.Number < 0 || e.Number > DataAssistant.main.LevelProfileMaps.Count) return;
        LevelsMap._instance.OnEmitEffectLevel(e.Number, buttonEffect);

        var number = e.Number ;
        Debug.Log("Number on OnLevelReached"+number);
        DataAssistant.main.level = number;
        DataAssistant.main.SetLevelProfile(number);
        Debug.LogWarning("forth Number: "+DataAssistant.main.levelProfile.level);


        StartCoroutine(ShowLevelPopupNone());
    }

    void OnLevelSelected(object sender, LevelReachedEventArgs e)
    {

        // Selection does nothing while FieldData.unable is set. The popup opens only when the map
        // asks for confirmation.
        if (FieldData.unable) return;
       
        if (LevelsMap.GetIsConfirmationEnabled())
        {
            SelectedLevelNumber = e.Number;
            Debug.Log("OnSelectLevel");
            UIServer.main.ShowLevelPopup(SelectedLevelNumber);

        }
    }

    public int LoadLevelStarsCount(int level)
    {
        // With 5 saved levels, level 3 reads levels[2].star, while level 6 is past the list and
        // returns 0 stars.
        return level > FieldLevel.main.levels.Count ? 0 : FieldLevel.main.levels[level-1].star;
    }

    public void SaveLevelStarsCount(int level, int starsCount)
    {
    }

    public void ClearLevelProgress(int level)
    {       
    }

    void CompleteAllLevel()
    {
        var levels = FieldLevel.main.levels;
        if (levels.Count == 0) return;
        for(int i = 0; i < levels.Count; i ++)
        {
            if (LevelsMap.IsStarsEnabled())
            {
                LevelsMap.CompleteLevel(levels[i].lv, levels[i].star);
            }
        }
        // Marks the level before the current one as complete. It needs level 2 or higher, since
        // level 1 has no predecessor.
        if (DataAssistant.main.levelProfile.level >= 2)
            LevelsMap._instance.SetCompleteLevel(DataAssistant.main.levelProfile.level - 1,buttonEffect) ;
    }

    void CompleteAllProgress()
    {
        for (int i = 1;i<54;i++)
        {
            LevelsMap.CompleteLevel(i);
        }
    }

    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    void Initialize()
    {

        comingSoon.SetActive(false);

        // A pending lucky-wheel reward takes precedence. It is consumed once, the map is reset,
        // and the map flags are left untouched.
        if (rewardLuckyWheel)
        {
            rewardLuckyWheel = false;
            FreeCoinLuckyUtils.main.ActiveSpin();
            UIServer.main.ShowUniquePage("LuckyWheel");
            LevelsMap._instance.Reset(); // Reset Map
            return;
        }
        if (gotoMapFlag)
        {
            CompleteAllLevel();
            LevelsMap.GoToLevel(DataAssistant.main.levelProfile.level);
        }
        else if (reachMapFlag)
        {
            if (FieldLevel.main.levels.Count > 0)
            {
                CompleteAllLevel();
                LevelsMap.GoToLevel(DataAssistant.main.levelProfile.level);
            }
            else
            {
                // With no saved levels, the map is reset and level 1's popup is shown at once,
                // without the delay used elsewhere.
                LevelsMap._instance.Reset();
                int number = 1;

                UIServer.main.ShowLevelPopup(number);

                gotoMapFlag = false;
                reachMapFlag = false;
            }

        }
        else
        {
            LevelsMap._instance.Reset();
        }


    }

    IEnumerator ShowComingSoon()
    {
        comingSoon.SetActive(true);
        while (comingSoon.GetComponent<Animation>().isPlaying) yield return 0;
        comingSoon.SetActive(false);
    }

    IEnumerator ShowLevelPopup(int number)
    {
        yield return new WaitForSeconds(1f);
        UIServer.main.ShowLevelPopup(number);
        gotoMapFlag = false;
        reachMapFlag = false;
    }

    IEnumerator ShowLevelPopupNone()
    {
        yield return new WaitForSeconds(0.7f);
        UIServer.main.ShowLevelPopup();
        gotoMapFlag = false;
        reachMapFlag = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

}
