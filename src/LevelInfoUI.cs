/*
 * Refills the level info popup each time it is enabled. It sets the title, the stars and high
 * score for reached levels or the first-star target otherwise, the booster counts or add buttons,
 * the booster masks and the target sprite. One case unlocks the third booster slot: a tutorial at
 * level 10 while MagicBat is owned. Clicks either go to UIServer or show a locked or mode notice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelInfoUI : MonoBehaviour
{

	public Text tittle;
	public GameObject[] starObjects;
	public Text scoreText;
	public GameObject[] boosterMasks;
	public GameObject[] numberObjects;
    public GameObject[] addObjects;
	public GameObject target;
	public Sprite[] targetSprites;
	public Sprite[] modeSprites;
    private bool check;
	private int lv;
	void OnEnable()
	{
		lv = DataAssistant.main.levelProfile.level;
		tittle.text = "Level " + lv.ToString ();
		//set stars
		for (int i = 0; i < 3; i++) {
			starObjects [i].SetActive (false);
		}
		// Saved levels are indexed from zero, so level 3 reads levels[2]. Its star value lights
		// that many of the three star objects.
		if ((lv <= FieldLevel.main.level) && (FieldLevel.main.levels.Count != 0)) {
			LevelObj obj = FieldLevel.main.levels [lv - 1];
			for (int i = 0; i < obj.star; i++) {
				starObjects [i].SetActive (true);
			}
			//set score
			scoreText.text = "Highscore: " + obj.highScore.ToString ();
		} else {
			scoreText.text = "Target: " + DataAssistant.main.levelProfile.firstStarScore.ToString ();
		}
		for (int i = 0; i < 3; i++) {
            // The booster id comes from the name part after the underscore, as in GamePlayUI. All
            // three arrays need at least three entries.
            int id = int.Parse(numberObjects[i].name.Split('_')[1]);
            BoosterObj bo = new BoosterObj(id, 1);
            if (FieldData.main.boosters.Contains(bo))
            {
                addObjects[i].SetActive(false);
                numberObjects[i].SetActive(true);
                numberObjects[i].GetComponent<NumberUI>().Hide();
                numberObjects[i].transform.Find("Text").GetComponent<Text>().text = FieldData.main.boosters.Find(b => b.id == id).number.ToString();
            }
            else
            {
                addObjects[i].SetActive(true);
                numberObjects[i].SetActive(false);
            }
		}

		// When the level profile disallows adding boosters, all three slots are masked.
		if (DataAssistant.main.levelProfile.addBooster) {
			for (int i = 0; i < 3; i++) {
				boosterMasks [i].SetActive (false);
			}
		} else {
			for (int i = 0; i < 3; i++) {
				boosterMasks [i].SetActive (true);
			}
		}

		//set target
		int id2 = (int)DataAssistant.main.levelProfile.target;
		// The target's enum value indexes targetSprites, so the sprite order must follow
		// FieldTarget.
		target.GetComponent<Image> ().sprite = targetSprites [id2];


        check = false;
        bool isTutorial = FieldData.main.isTutorial();
        bool isLevelOne = (DataAssistant.main.levelProfile.level == 10) ? true : false;
        bool ischeck = (FieldData.main.getBooster(ConstantObj.MagicBat) != -1) ? true : false;
        // check is true only when a tutorial is running, the level number is 10 and
        // getBooster(MagicBat) does not return -1. Then the third slot is shown unmasked, and
        // DataAssistant.main.boosters[6] is set.
        check = isTutorial && isLevelOne && ischeck;

        if (check)
        {
            addObjects[2].SetActive(false);
            numberObjects[2].SetActive(true);
            boosterMasks[2].SetActive(false);
            numberObjects[2].GetComponent<NumberUI>().Show();

            DataAssistant.main.boosters[6] = true;
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

	public void Play_OnClick()
	{
		UIServer.main.Play_Onclick ();
	}

	public void CloseLevelPopup()
	{
		// Outside the Menu scene, closing goes through the win-or-lose close path instead of just
		// hiding the pages.
		if (LoadingScene.CURRENT_SCENE != "Menu")
			UIServer.main.Close_OnClickWinOrLose ();
		else
			UIServer.main.HideAll ();
	}

    public void OnClick_Booster(GameObject obj)
    {
        // The object named "N_6" stays usable when check holds, even if the level disallows
        // boosters.
        if (DataAssistant.main.levelProfile.addBooster || (check && (obj.name == "N_6")))
        {
            UIServer.main.OnClick_Booster(obj);
        }
        else
        {
            Hashtable data = new Hashtable();
            data.Add("1", "Booster locked");
            data.Add("2", "This booster is not available yet! Keep playing to unlock it!");
            data.Add("3", false);
            UIServer.main.ShowNotify(data);
        }
    }

    public void DisableAddObject(int id)
    {
        addObjects[id].SetActive(false);
    }

    public void OnClick_Mode()
    {
        FieldTarget target = DataAssistant.main.levelProfile.target;
        int id = (int)target;
        GameMode mode = DataAssistant.main.levelProfile.gameMode;
        // Mode value 0 reads "move" and any other value reads "time". The mode value also indexes
        // modeSprites.
        string modeStr = ((int)mode == 0) ? "move" : "time";
        Hashtable data = new Hashtable();
        data.Add("1", target.ToString() + " level");
        string description = string.Empty;
        // A target without a case leaves the description empty.
        switch (target)
        {
            case FieldTarget.Score:
                description = "Reach the target score before you run out of " + modeStr;
                break;
            case FieldTarget.Enemy:
                description = "Defeat all Enemies and reach the target score before you run out of " + modeStr;
                break;
            case FieldTarget.Web:
                description = "Clear all the Spider Webs and reach the target score before you run out of " + modeStr;
                break;
            case FieldTarget.Ice:
                description = "Clear all the Ices and reach the target score before you run out of " + modeStr;
                break;
            case FieldTarget.Mission:
                description = "Bring down all Bottles and reach the target score before you run out of " + modeStr;
                break;
        }
        data.Add("2", description);
        data.Add("3", true);
        data.Add("4", targetSprites[id]);
        data.Add("5", modeSprites[(int)mode]);
        UIServer.main.ShowNotify(data);
    }
}
