/*
 * Holds the level profiles and the boosters picked for the next start, and switches between menu
 * and gameplay. One persistent instance, reached through main, loads every JSON map under
 * Resources/Map into LevelProfileMaps, sorted by the number in each file name, and then sets
 * isLoadDataDone. SetLevelProfile picks a level. LoadLevel copies that profile, writes each
 * booster flagged true into the copy's grids, clears the flags, saves through FieldData and loads
 * LoadingScene with "Game" as its target. TryAgain, NextLevel and QuitGamePlay save and return to
 * "Menu" the same way.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DataAssistant : MonoBehaviour
{
    /// <summary>
    /// Set in Start as soon as loading begins, before the map coroutine has finished;
    /// isLoadDataDone is what marks the end of loading.
    /// </summary>
    public static bool overview = false;

    [HideInInspector]
    public LevelProfile levelProfile;
    /// <summary>
    /// 0 in the menu and 1 during gameplay; only ChangeMenuScene and ChangeGameplayScene write it.
    /// </summary>
    public static int SceneNumber = 0;
    /// <summary>
    /// Index n - 1 holds level n, because LoadFiles sorts the map files by their numeric names.
    /// </summary>
    public List<LevelProfile> LevelProfileMaps;
    [HideInInspector]
    public int level;
    public bool isLoadDataDone = false;

    public static DataAssistant main = null;
    /// <summary>
    /// Booster id mapped to whether it was picked for the next start; Initialize fills ids 1, 5 and
    /// 6, the same ids CombineBooster handles.
    /// </summary>
    public Dictionary<int, bool> boosters = new Dictionary<int, bool>();




    void OnEnable()
    {
    }

    void Awake()
    {
        // The first instance becomes main and survives scene loads; any later copy destroys its
        // own GameObject at once, so main keeps the loaded maps.
        if (main == null)
        {
            main = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }

    void Start()
    {
        // A fresh list, so any entries set in the inspector are dropped before loading.
        LevelProfileMaps = new List<LevelProfile>();
        LoadAllMapAsset();
        overview = true;
    }

    public void SetLevelProfile(int number)
    {
        // number is 1-based; 0 or a value above the loaded count throws
        // ArgumentOutOfRangeException.
        levelProfile = LevelProfileMaps[number - 1];
    }

    public void Initialize()
    {
        // Cleared first because Dictionary.Add throws on a key that is already present; all three
        // flags start false.
        boosters.Clear();
        boosters.Add(1, false);
        boosters.Add(5, false);
        boosters.Add(6, false);
    }

    void Update()
    {

    }

    void LoadAllMapAsset()
    {
        StartCoroutine("LoadFiles");
    }

    IEnumerator LoadFiles()
    {
        // Every file name must parse as an int, or int.Parse throws; a numeric sort puts "10"
        // after "9", where a text sort would put it after "1".
        TextAsset[] textAssets = Resources.LoadAll<TextAsset>("Map");
        List<TextAsset> textAssetList = new List<TextAsset>(textAssets);
        textAssetList = textAssetList.OrderBy(asset => int.Parse(asset.name)).ToList<TextAsset>();
        for (int i = 0; i < textAssetList.Count; i++)
        {
            string jsonString = textAssetList[i].text;
            OnePF.JSON js = new OnePF.JSON();
            js.serialized = jsonString;
            LevelProfile lv = (LevelProfile)js.ToJSON("Map");
            LevelProfileMaps.Add(lv);
            // One map per frame, so a large set does not stall a single frame.
            yield return null;
        }

        // isLoadDataDone turns true only after this wait on WaitILoad ends.
        yield return StartCoroutine(Utils.WaitFor(WaitILoad, 1f));
        isLoadDataDone = true;
    }

    LevelProfile LoadMapAsset(int level)
    {
        // Returns null past the end; level 0 or below still throws on the index.
        if (LevelProfileMaps.Count < level)
        {
            return null;
        }
        return LevelProfileMaps[level - 1];
    }

    void CombineBooster(BoosterObj booster)
    {
        int key = booster.id;
        // One booster of this id is taken from the saved stock before its effect is placed.
        FieldData.main.DecreaseBooster(new BoosterObj(key, 1));//tru booster trong data

        switch (key)
        {
            case 1:
                AddBookBooster();
                break;
            case 5:
                AddComboBooster();
                break;
            case 6:
                AddBat();
                break;
        }
    }

    void AddBookBooster()
    {
        // Random.Range with ints excludes the upper bound, so ran runs from 1 to width * height -
        // 1, and cell 0 is never drawn.
        int ran = Random.Range(1, levelProfile.width * levelProfile.height);
        int weapon_ran = levelProfile.powerup[ran];
        // Draws again until it finds a cell with no powerup, block, bat, enemy, slot, ice or fixed
        // bottle and no web of value 3, for at most 100 draws; if none fits, the last draw is used
        // anyway.
        for (int i = 0; i < 100; i++)
        {
            if (levelProfile.powerup[ran] != 0
            || weapon_ran != 0
            || levelProfile.block[ran] != 0
            || levelProfile.bat[ran]
            || levelProfile.enemy[ran] != 0
            || levelProfile.web[ran] == 3
            || levelProfile.slot[ran] != 0
            || levelProfile.Ices[ran] != 0
            || levelProfile.fixedBottle[ran])
            {
                ran = Random.Range(1, levelProfile.width * levelProfile.height);
                weapon_ran = levelProfile.powerup[ran];
            }
            else
            {
                break;
            }
        }
        levelProfile.powerup[ran] = 3;
    }

    void AddComboBooster()
    {
        int ran = Random.Range(1, levelProfile.width * levelProfile.height);
        int weapon_ran = levelProfile.powerup[ran];
        int tileCount = levelProfile.width * levelProfile.height;
        for (int i = 0; i < 100; i++)
        {
            // The order of the || checks matters: the bound test on ran + 1 comes before any read
            // at index ran + 1, so a draw on the last cell is rejected without going out of range.
            // The row test rejects the last column; with width 7, ran 13 gives 14 / 7 = 2 against
            // 13 / 7 = 1.
            if (weapon_ran != 0
            || levelProfile.block[ran] != 0
            || levelProfile.bat[ran]
            || levelProfile.enemy[ran] != 0
            || levelProfile.web[ran] == 3
            || levelProfile.slot[ran] != 0
            || levelProfile.Ices[ran] != 0
            || levelProfile.fixedBottle[ran]
            || ran + 1 >= tileCount
            || ((ran + 1) / levelProfile.width) != (ran / levelProfile.width)
            || levelProfile.powerup[ran + 1] != 0
            || levelProfile.block[ran + 1] != 0
            || levelProfile.bat[ran + 1]
            || levelProfile.enemy[ran + 1] != 0
            || levelProfile.web[ran + 1] == 3
            || levelProfile.fixedBottle[ran + 1]
            || levelProfile.Ices[ran + 1] != 0)
            {
                ran = Random.Range(1, levelProfile.width * levelProfile.height);
                weapon_ran = levelProfile.powerup[ran];
            }
            else
            {
                break;
            }
        }
        // Places a pair on two side-by-side cells in the same row: powerup 1 on the left and 2 on
        // the right. When no draw fitted and the last one is in the last column, the pair starts
        // one cell to the left.
        if ((ran + 1) % levelProfile.width == 0)
        {
            ran--;
        }
        levelProfile.powerup[ran] = 1;
        levelProfile.powerup[ran + 1] = 2;
    }

    void AddBat()
    {
        // Level 10 always gets its bat on cell 7; every other level takes a random free cell.
        if (levelProfile.level != 10)
        {
            int ran = Random.Range(1, levelProfile.width * levelProfile.height);
            int j = 0;
            int count = 0;
            // j becomes 1 once a bat is placed; count caps failed draws at 100, after which no bat
            // is added. Here a web of any value above 0 rules a cell out.
            while (j < 1 && count < 100)
            {
                if (levelProfile.block[ran] != 0
                || levelProfile.bat[ran]
                || levelProfile.enemy[ran] != 0
                || levelProfile.web[ran] > 0
                || levelProfile.slot[ran] != 0
                || levelProfile.Ices[ran] != 0
                || levelProfile.powerup[ran] != 0
                || levelProfile.fixedBottle[ran])
                {
                    ran = Random.Range(1, levelProfile.width * levelProfile.height);
                    count++;
                }
                else
                {
                    levelProfile.bat[ran] = true;
                    j++;
                }
            }
        }
        else
        {
            levelProfile.bat[7] = true;
        }
    }

    bool WaitILoad()
    {
        // True once at least one map has been added.
        return LevelProfileMaps.Count > 0;
    }

    public void LoadLevel()
    {
        // A copy of the level, so the boosters placed below stay with this start.
        levelProfile = (LevelProfile)(OnePF.JSON)levelProfile;
        // Works on the copy made above; each booster flagged true costs one from
        // FieldData.main.boosters and changes the copy's grids.
        foreach (KeyValuePair<int, bool> booster in boosters)
        {
            if (booster.Value)
            {
                CombineBooster(FieldData.main.boosters.Find(b => b.id == booster.Key));
            }
        }
        // Resets every flag to false, so the picked boosters are not applied again on the next
        // start.
        Initialize();
        ChangeGameplayScene();
        FieldData.unable = false;
        FieldData.main.SaveGameData();
        LoadingScene.CURRENT_SCENE = "Game";

        SceneManager.LoadScene("LoadingScene");
    }

    public void TryAgain()
    {
        LevelButtonMap.reachMapFlag = true;
        QuitGamePlay();
    }

    public void NextLevel()
    {
        // level is the 1-based number of the current level, so used as an index it names the next
        // one: level 3 reads LevelProfileMaps[3], which holds level 4. On the last level the
        // profile stays unchanged.
        int nextLevel = levelProfile.level;
        if (nextLevel < LevelProfileMaps.Count)
        {
            levelProfile = LevelProfileMaps[nextLevel];
        }
        LevelButtonMap.gotoMapFlag = true;
        QuitGamePlay();
    }

    public void QuitGamePlay()
    {
        FieldData.main.SaveGameData();
        ChangeMenuScene();
        LoadingScene.CURRENT_SCENE = "Menu";

        SceneManager.LoadScene("LoadingScene");
    }

    //change gameplay scene
    public void ChangeGameplayScene()
    {
        SceneNumber = 1;
    }

    //change menu scene
    public void ChangeMenuScene()
    {
        SceneNumber = 0;
    }
}
