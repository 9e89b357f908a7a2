/*
 * Drives the in-game HUD. Awake registers the instance as main. Initialize must run before any
 * booster click: it picks the move or timer panel, shows owned booster counts, registers the
 * target panels and fills the booster tip texts. Update keeps the score bar in step with the
 * session score. A booster click opens a popup if the booster is not owned; otherwise it arms the
 * booster through BoosterSupport and FieldAssistant and shows a tip in notifyBooster.
 * CancelBooster reverses that arming.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class GamePlayUI : MonoBehaviour
{
	public static GamePlayUI main;

	public GameObject moveObject;
	public GameObject timerObject;
    public const int ScoreBarLength = 150;
    public GameObject stars;
    private Transform[] rectStars;
    public GameObject scoreBarObject;
    public GameObject[] boosters;
	public GameObject[] numberBoosterObjects;
	public GameObject[] target;
    public bool unableWizard=false;
    /// <summary>
    /// Keyed by GameObject name, so ChangeTarget only finds a panel whose name equals the target
    /// string.
    /// </summary>
    private Dictionary<string, GameObject> TargetGUIs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Tip texts keyed by booster type. They are filled at the end of Initialize and read when an
    /// owned booster is used.
    /// </summary>
    private Dictionary<int, string> boosterStrings = new Dictionary<int, string>();
    private Image scoreBarImage;
    public NotifyUI notifyBooster;
    void Awake()
	{
		main = this;
		LoadingScene.CURRENT_SCENE = "Game";
	}

	public void Initialize()
	{
		notifyBooster.SetActive (false);
		//Set moveObject or timerObject
		if (DataAssistant.main.levelProfile.gameMode == GameMode.Move) {
			moveObject.SetActive (true);
			timerObject.SetActive (false);
		} else {
			moveObject.SetActive (false);
			timerObject.SetActive (true);
		}

		//Set boosters
		for (int i = 0; i < 4; i++) {
			GameObject b = boosters [i];
			// The booster type is the part of the object name after the first underscore, so a
			// name like "B_3" gives 3. boosters and numberBoosterObjects need at least four
			// entries.
			int type = int.Parse (b.name.Split ('_') [1]);
            BoosterObj bo = new BoosterObj(type, 1);
            if (FieldData.main.boosters.Contains(bo))
            {
                numberBoosterObjects[i].SetActive(true);
                // Contains tests with a probe count of 1, so the real count is read from the
                // stored entry with the same id.
                int number = FieldData.main.boosters.Find(b2 => b2.id == type).number;
                numberBoosterObjects[i].transform.Find("Text").GetComponent<Text>().text = number.ToString();
            }
            else
            {
                numberBoosterObjects[i].SetActive(false);
            }
		}
		//Set target
		for (int i = 0; i < target.Length; i++) {
			// Dictionary.Add throws on a duplicate name, so Initialize can run only once per
			// instance, and target names must be unique.
			TargetGUIs.Add (target [i].name, target [i]);
		}
		ChangeTarget (DataAssistant.main.levelProfile.target.ToString ());

		for (int i = 0; i < 4; i++) {
			boosters [i].transform.Find ("mask").gameObject.SetActive (false);
		}
        boosterStrings.Add(2, "Use the Free Move to move an \n  item freely, even without a match!");
        boosterStrings.Add(3, "Use the Magic Wand to select 8 \n connecting items to destroy them");
        boosterStrings.Add(10, "Use the Mallet to beat an item \n from the game!");
    }

    public void ChangeTarget(string strTarget)
    {
        foreach (KeyValuePair<string, GameObject> keyValuePair in TargetGUIs)
        {
            keyValuePair.Value.SetActive(false);
        }
        // Throws KeyNotFoundException if no registered panel has this name.
        TargetGUIs[strTarget].SetActive(true);
    }

    /// <summary>
    /// Arms a booster the same way as the owned branch of OnClick_Booster, but shows no tip, then
    /// advances the tutorial.
    /// </summary>
    public void OnUseBoosterTutorial(int type)
    {
        Hashtable data = new Hashtable();
        data.Add("3", false);
        ControlAssistant.main.useBooster = true;
        BoosterSupport.main.ResetBooster();

        switch (type)
        {
            case 4:
                //mantany
                if (!unableWizard)
                {
                    FieldAssistant.main.EnableSlotCollider();
                    BoosterSupport.main.MagicWizardExcute();
                    unableWizard = true;
                }
                else
                {
                    ControlAssistant.main.useBooster = false;
                }
                break;
            case 3:
                //kzs tri
                BoosterSupport.main.Active_MagicWand();
                FieldAssistant.main.EnableSlotCollider();
                break;
            case 2:
                //van nang
                BoosterSupport.main.Active_FreeMove();

                break;
            case 10:
                //buamantan
                FieldAssistant.main.EnableSlotCollider();
                BoosterSupport.main.Active_MagicBroom();
                break;
        }

        Tutorial.main.NextTutorial();
    }
    void Start()
    {
        // Sized for three, so stars must have at most three children or the loop overflows the
        // array.
        rectStars = new Transform[3];

		for (int i = 0; i < stars.transform.childCount; ++i)
			rectStars [i] = stars.transform.GetChild (i);

		scoreBarImage = scoreBarObject.GetComponent<Image> ();
    }

    void Update()
    {
		// A score of 1500 with thirdStarScore 3000 gives 0.5. fillAmount is clamped to 0..1, so
		// the bar stays full past the third-star score.
		scoreBarImage.fillAmount = (float)SessionAssistant.main.score / (float)DataAssistant.main.levelProfile.thirdStarScore;
    }
	public void OnClick_Booster(int type)
	{
		BoosterObj b = new BoosterObj (type, 1);
		// A booster that is not owned opens its popup. An owned one is armed, and its tip goes to
		// notifyBooster under keys "1" (title) and "2" (text).
		if (!FieldData.main.boosters.Contains(b)) {
			switch (type)
			{
			case 4://mantany
				UIServer.main.ShowPage("MagicWizardPopup");
				AudioAssistant.Shot("open_popup");
				break;
			case 3://kzs tri
				UIServer.main.ShowPage("MagicWandPopup");
				AudioAssistant.Shot("open_popup");
				break;
			case 2://van nang
				UIServer.main.ShowPage("MagicFreeMovePopup");
				AudioAssistant.Shot("open_popup");
				break;
			case 10://buamantan
				UIServer.main.ShowPage("MagicBroomPopup");
				AudioAssistant.Shot("open_popup");
				break;
			}
		} else {
			Hashtable data = new Hashtable();
			data.Add("3", false);
			ControlAssistant.main.useBooster = true;
			BoosterSupport.main.ResetBooster();

			switch (type)
			{
			case 4:
				//mantany
				if (!unableWizard)
				{
					FieldAssistant.main.EnableSlotCollider();
					BoosterSupport.main.MagicWizardExcute();
					unableWizard = true;
				}
				else
				{
					ControlAssistant.main.useBooster = false;
				}
				break;
			case 3:
				//kzs tri
				BoosterSupport.main.Active_MagicWand();
				FieldAssistant.main.EnableSlotCollider();
				data.Add("1","Magic Wand");
				data.Add("2",boosterStrings[3]);
				notifyBooster.SetActive(data);
				break;
			case 2:
				//van nang
				BoosterSupport.main.Active_FreeMove();
				data.Add("1","Free Move");
				data.Add("2",boosterStrings[2]);
				notifyBooster.SetActive(data);
				break;
			case 10:
				//buamantan
				FieldAssistant.main.EnableSlotCollider();
				Debug.Log("Broom2");
				BoosterSupport.main.Active_MagicBroom();
				data.Add("1","Magic Mallet");
				data.Add("2",boosterStrings[10]);
				notifyBooster.SetActive(data);
				break;
			}
		}
	}

	/// <summary>
	/// Ignored while animation is blocked, the game has ended or the session is waiting. The button
	/// stays non-interactable until EnableBooster runs.
	/// </summary>
	public void OnClick_Booster(GameObject go)
	{
		if (!SessionAssistant.main.CanIAnimate())
			return;

		if ((ControlAssistant.main.endGame) || (SessionAssistant.main.wait))	//khi tro choi ramge hoac finish nhung ma cham vao
			return;

		go.GetComponent<Button>().interactable = false;
		ControlAssistant.main.useBooster = true;
		int type = int.Parse (go.name.Split ('_') [1]);

		SessionAssistant.main.amountScore = 1;
		OnClick_Booster(type);
	}

	/// <summary>
	/// Clears the booster state, disables the slot colliders, re-enables every booster button and
	/// hides the tip and open pages.
	/// </summary>
	public void CancelBooster()
	{
		ControlAssistant.main.useBooster = false;
		FieldAssistant.main.DisableSlotCollider ();
        BoosterSupport.main.ResetBooster();
		EnableBooster ();
		notifyBooster.SetActive (false);
		UIServer.main.HideAll ();
	}

	public void EnableBooster()
	{
		for (int i = 0; i < boosters.Length; i++) {
			boosters[i].transform.GetComponentInChildren<Button> ().interactable = true;
		}
	}

	public void ClosePopup()
	{
		notifyBooster.SetActive (false);
	}
}
