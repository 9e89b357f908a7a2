/*
 * Central page controller for the UI. On Awake it becomes the static main instance, indexes each
 * child CPanel and each Page's panel names, and hides every panel. ShowPage swaps the whole panel
 * set to one page's list; ShowUniquePage layers one panel on top and keeps the page beneath in
 * previousPage, so HideCurrent can restore it. Most show and close methods also set
 * FieldData.unable, which Update checks. Update maps Escape to a close, cancel or quit action
 * chosen by LoadingScene.CURRENT_SCENE and currentPage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class UIServer : MonoBehaviour
{
	public static UIServer main;
	
	public string defaultPage;
	public Page[] pages;
	
	public NotifyUI notifyPopup;
	public GameObject achievePopup;
	public GameObject winPopup,losePopup;
	/// <summary>
	/// Every CPanel under this object, keyed by GameObject name; duplicate names make Add in
	/// ArraysConvertation throw.
	/// </summary>
	private Dictionary<string, CPanel> dPanels = new Dictionary<string, CPanel>();
	/// <summary>
	/// Page name to the set of its panel names; the bool values are always true and only the keys
	/// are read.
	/// </summary>
	private Dictionary<string, Dictionary<string, bool>> dPages = new Dictionary<string, Dictionary<string, bool>>();
	/// <summary>
	/// Booster id, parsed from a button name in OnClick_Booster, to the shop popup opened when the
	/// player holds none of that booster.
	/// </summary>
	private Dictionary<int, string> shopNames = new Dictionary<int, string>
	{
		{1, "MagicBookPopup"},
		{5, "MagicComboPopup"},
		{6, "MagicBatPopup"},
		{2, "MagicFreeMovePopup"},
		{4, "MagicWizardPopup"},
		{3, "MagicWandPopup"},
		{7, "HourglassPopup"}
	};
	/// <summary>
	/// currentPage is what is on top; previousPage holds what ShowUniquePage covered and is cleared
	/// by ShowPage and by every close, so only one level of return is kept.
	/// </summary>
	private string currentPage = string.Empty;
	private string previousPage  = string.Empty;
	public int helpCount=0;
    /// <summary>
    /// Keeps ShowInviteFB from starting a second login wait while one is running.
    /// </summary>
    private bool isInvite = false;
	/// <summary>
	/// Set on the first Close_OnClickWinOrLose and never cleared in this class, so QuitGamePlay is
	/// requested at most once per instance.
	/// </summary>
	private bool isQuitGame;
	
	void Awake()
	{
		main = this;
		ArraysConvertation();

		foreach (string name in dPanels.Keys) dPanels[name].gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start ()
	{

	}

    public void OnSound()
    {
        AudioAssistant.Shot("click");
        Debug.Log("OnSound");
    }
	
	public void ShowLoadingIAP()
	{
		ShowUniquePage("LoadingIAP");
	}
	
	public void HideLoadingIAP()
	{
		dPanels["LoadingIAP"].SetActive(false);
		currentPage = previousPage;
		previousPage = string.Empty;
		AudioAssistant.Shot("close_popup");
	}
	
	public void ShowAchievement(string tittle, string description)
	{
		achievePopup.GetComponent<NotifyAchievement>().SetActiveALittleBit(tittle, description);
	}
	
	public void OnClick_CheckInvite(string id)
	{
		FindObjectOfType<InviteFriends>().OnClick_Check(id);
	}
	
	public void OnClick_UncheckInvite(string id)
	{
		FindObjectOfType<InviteFriends>().OnClick_Uncheck(id);
	}
	
	public void ShowLoginFB()
	{
        Debug.Log("Show loginFB");
        ShowUniquePage("FBPopup");
	}
	public void ShowInbox()
	{
		ShowPage("MessageBox");
		AudioAssistant.Shot("open_popup");
    }
	public void Close_RewardLucky()
	{
		FindObjectOfType<LuckyWheel>().Close_OnClick();
		FindObjectOfType<RewardLuckyUI>().OnClick_Get();
	}
	
	public void ShowFreeCoin()
	{
		ShowPage("FreeCoinPopup");
		AudioAssistant.Shot("open_popup");
		
	}
	
    public void ShowInviteFB()
    {
        if (isInvite) return;
        if (!Facebook.Unity.FB.IsLoggedIn)
        {
            isInvite = true;
            StartCoroutine(setInitvsGetList());
        }
        else
        {
            ShowPage("Friends");
            AudioAssistant.Shot("open_popup");
        }
    }
    /// <summary>
    /// After starting Facebook init, polls PlayerPrefs every 0.1 s until FBlogout or failedFB stops
    /// being 1 (both default to 1 when absent). Friends opens only if FBlogout changed; a failure
    /// just clears isInvite.
    /// </summary>
    IEnumerator setInitvsGetList()
    {
        FB_Controller.main.setInit();
        int iBegin = 1;
		int iFailed = 1;
        while (iBegin== 1 && iFailed==1)
        {
            yield return new WaitForSeconds(0.1f);
            iBegin = PlayerPrefs.GetInt("FBlogout", 1);
			iFailed = PlayerPrefs.GetInt("failedFB", 1);
        }
        yield return new WaitForSeconds(1);
        Debug.Log("iBegin:" + iBegin);
        if (iBegin != 1)
        {
            ShowPage("Friends");
            AudioAssistant.Shot("open_popup");
        }
        isInvite = false;
    }
	IEnumerator IShowLoginFB()
	{
		yield return new WaitForSeconds(0.1f);
		ShowLoginFB();
	}


    // Call this when update
    void Update()  
	{
		if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Menu scene: some popups ignore Escape, help and list popups close everything,
            // shop-like popups close only the top panel, and any other page opens the quit prompt
            // unless FieldData.unable is set.
            if (LoadingScene.CURRENT_SCENE == "Menu")
                switch (currentPage)
                {
                    case "PurchasePopup":
					case "LuckyWheel":
					case"FBPopup":
					case "VideoPopupBooster":
					case "RewardPopup":
					case "DailyGift":
						break;
					case "RewardLucky":
						Close_RewardLucky();
						break;
					case "RateUsPopup":
						FB_Controller.main.CancelRate();
						break;
					case "HelpPopup0":
					case "HelpPopup1":
					case "HelpPopup2":
					case "HelpPopup3":
					case "HelpPopup4":
					case "HelpPopup5":
					case "WorldSelect":
					case "Friends":
					case "FBFailedPopup":
					case "QuitPopup":
					case "MessageBox":
					case "MoreLives":
						HideAll();
                        break;
					case "FreeCoinPopup":
					case "ShopPanel":
                    case "MagicBookPopup":
                    case "MagicComboPopup":
                    case "MagicBatPopup":
					case "PushGamePopup":
						HideCurrent();
					break;
					case "LevelPopup":
						FindObjectOfType<LevelInfoUI>().CloseLevelPopup();
						break;
                    default:
						if (FieldData.unable)
							return;
						ShowQuitPopup();
						break;
                }
            else if (LoadingScene.CURRENT_SCENE == "Game")
                switch (currentPage)
                {
                    // Game scene: win and lose quit gameplay, booster popups cancel the booster,
                    // and the extra move and time popups close through
                    // SessionAssistant.CloseExtra.
                    case "LosePopup":
                    case "WinPopup":
                        Close_OnClickWinOrLose();
                        break;
                    case "WarningPopup":
						HideAll();
                        break;
                    case "MagicWizardPopup":
                    case "MagicWandPopup":
                    case "MagicBroomPopup":
                    case "MagicFreePopup":
						GamePlayUI.main.CancelBooster();
                        break;
                    case "UseExtraMovePopup":
                    case "UseExtraTimePopup":
						Close_OnClickExtra();
                        break;
                    case "ExtraMovePopup":
                    case "HourglassPopup":
						Close_OnClickBuyExtra();
                        break;
                    case "VideoPopupMove":
						Close_OnClickCancelVideo();
                        break;
                    case "VideoPopupTime":
						Close_OnClickCancelVideo();
                        break;
					case "FBPopup":
					case "ShopPanel":
						HideCurrent();
						break;
                    case "HelpPopup0":
                    case "HelpPopup1":
                    case "HelpPopup2":
                    case "HelpPopup3":
                    case "HelpPopup4":
                    case "HelpPopup5":
						HideAll();
                        break;
                    default:
						// While paused, Escape does nothing; otherwise it skips an active
						// tutorial, cancels a booster in use, or goes home if input is not blocked
						// and the game has not ended.
						if (Time.timeScale == 0)
						{
						}
						else if (Tutorial.main.isActive)
							Tutorial.main.Skip_OnClick();
						else if (ControlAssistant.main.useBooster)
							GamePlayUI.main.CancelBooster();
						else
						{
							if (FieldData.unable) break;
							if (!ControlAssistant.main.endGame)
								AssistantSetting.main.OnClick_Home();
							else break;
						}
                        break;
                }
            else
                switch (currentPage)
                {
                    // Any other scene: the lucky reward is collected, listed panels close
                    // everything, the wheel and daily gift ignore Escape, and any other page opens
                    // the quit prompt.
                    case "RewardLucky":
						Close_RewardLucky();
                        break;
                    case "Leaderboard":
                    case "Achievement":
                    case "ShopPanel":
                    case "QuitPopup":
						HideAll();
                        break;
					case "LuckyWheel":
					case "DailyGift":
						break;
                    default:
						ShowQuitPopup();
						break;
                }
        }
	}


	#region Transition


	/// <summary>
	/// Builds both lookups. Panel and page names must each be unique; a page may list a name that
	/// has no CPanel, which ShowPage then never shows.
	/// </summary>
	private void ArraysConvertation()
	{
		foreach (CPanel panel in GetComponentsInChildren<CPanel>(true))
			dPanels.Add(panel.name, panel);
		
		foreach (Page page in pages)
		{
			Dictionary<string, bool> newPage = new Dictionary<string, bool>();
			for (int i = 0; i < page.panels.Length; i++)
				newPage.Add(page.panels[i], true);
			dPages.Add(page.name, newPage);
		}
	}
	
	/// <summary>
	/// Activates exactly the panels listed for page p and deactivates all others; p must be a key
	/// in dPages or the lookup throws. It returns early when p is already current, and it drops any
	/// saved previousPage.
	/// </summary>
	public void ShowPage(string p)
	{
		if (currentPage == p)
			return;
			
		previousPage = string.Empty;
		currentPage = p;
		FieldData.unable = true;
		foreach (string name in dPanels.Keys)
			dPanels[name].SetActive(dPages[p].ContainsKey(name));
	}
	
	public void HideDailyGift()
	{
		FieldData.unable = false;
		dPanels["DailyGift"].SetActive(false);
		currentPage = previousPage;
		previousPage = string.Empty;
		AudioAssistant.Shot("close_popup");
	}
	
	public void Release_OnPause()
	{
		Time.timeScale = 1;
		if (ControlAssistant.main.endGame)
			Close_OnClickWinOrLose();
		else
			QuitOnGame_OnClick();
	}

	public void Continue_OnClick()
	{
		Time.timeScale = 1;
		SessionAssistant.main.Continue();
	}
	
	/// <summary>
	/// Opens panel p over whatever is showing without touching other panels and saves currentPage
	/// for HideCurrent; p must be a CPanel name, not a Page.
	/// </summary>
	public void ShowUniquePage(string p)
	{
		if (currentPage == p)
			return;
			
		FieldData.unable = true;
		previousPage = currentPage;
		currentPage = p;
		
		dPanels[p].SetActive(true);
    }
	
	public void ShowNotify(Hashtable hash)
	{
		notifyPopup.SetActive(hash);
	}
	
	public void HideAll()
	{
		FieldData.unable = false;
		foreach (string name in dPanels.Keys)
			dPanels[name].SetActive(false);
		AudioAssistant.Shot("close_popup");
		currentPage = string.Empty;
	}
	
	/// <summary>
	/// Works only when previousPage is a key in dPages, since ShowPage indexes dPages with it.
	/// </summary>
	public void ShowPreviousPage()
	{
		ShowPage(previousPage);
	}
	
	public void SetPause(bool p)
	{
		Time.timeScale = p ? 0 : 1;
	}

	public void ShowBottom()
	{

	}

	public void CloseBottom()
	{
		
	}
	
	public void ShowMoreLives()
	{
		if (LivesUtil.LifeCounter == 5)
			return;
		
		ShowPage("MoreLives");
		AudioAssistant.Shot("open_popup");
	}
	
	public void ShowRewards()
	{
		ShowPage("DailyGift");
		AudioAssistant.Shot("open_popup");
		DailyGift.main.InitializePopup();
	}
	public void ShowQuitPopup()
	{
		ShowPage("QuitPopup");
		AudioAssistant.Shot("open_popup");
	}

	public void OnClick_QuitGame()
	{
		Application.Quit();
	}
	
	public void ShowDoubtThat()
	{
	}
	
	public void OnClick_RemoveAds()
	{
		ShowPage("RemoveAdsPopup");
	}
	
	public void ShowWarningPopup()
	{
		ShowPage("WarningPopup");
		AudioAssistant.Shot("open_popup");
		RequestLose();
	}
	
	public void ShowNextHelp()
	{
		helpCount++;
		// Cycles through 0..5: from 5, the increment to 6 wraps back to HelpPopup0.
		helpCount = helpCount % 6;
		ShowPage("HelpPopup" + helpCount);
		AudioAssistant.Shot("open_popup");
	}
	
	/// <summary>
	/// Closes only the top panel and restores the page it covered, pairing with ShowUniquePage.
	/// When currentPage is not a CPanel name, it returns without changing anything.
	/// </summary>
	public void HideCurrent()
	{
		if (!dPanels.ContainsKey(currentPage))
			return;
		
		FieldData.unable = false;
		dPanels[currentPage].SetActive(false);
		currentPage = previousPage;
		previousPage = string.Empty;
		AudioAssistant.Shot("close_popup");
		AudioAssistant.main.PlayMusic();
	}
	
	public void OKFBPopup()
	{
		FB_Controller.main.setInit();
		HideCurrent();
    }
	
	public void ShowBackHelp()
	{
        helpCount--;
        // Wraps back from 0 to 5 (C# % keeps the sign, so 6 is added first).
        helpCount = (helpCount + 6) % 6;
		ShowPage("HelpPopup" + helpCount);
		AudioAssistant.Shot("open_popup");
	}

	public void ShowHelpPopup()
	{
		helpCount = 0;
		ShowPage("HelpPopup" + helpCount);
		AudioAssistant.Shot("open_popup");
    }


    public void ShowWorldSelect()
	{
        ShowPage("WorldSelect");
        AudioAssistant.Shot("open_popup");
    }
	
	/// <summary>
	/// level is 1-based and LevelProfileMaps is 0-based, so level 1 loads entry 0.
	/// </summary>
	public void ShowLevelPopup(int level)
	{
		DataAssistant.main.level = level;
		DataAssistant.main.levelProfile = DataAssistant.main.LevelProfileMaps[level - 1];
		
		ShowPage("LevelPopup");
		AudioAssistant.Shot("open_popup");
	}

	public void ShowLuckyWheel()
	{
		ShowPage("LuckyWheel");
		AudioAssistant.Shot("open_popup");
		
	}

	public void ShowLevelPopup()
	{
		ShowPage("LevelPopup");
	}
	
	public void ShowLevelPopupByNext()
	{
		Debug.Log("ShowNext");
		ShowPage("LevelPopup");
	}

	/// <summary>
	/// While PlayerPrefs "rated" is 0, the rate prompt is layered over the win page on level 2 or
	/// when rateAmount is 5. After a prompt, rateAmount resets to 0 and is incremented to 1, so the
	/// next check that can pass comes on the fifth win after.
	/// </summary>
	public void ShowWinPopup()
	{
		ShowPage("WinPopup");
		FindObjectOfType<WinStar>().ShowWinPopup();
		if (PlayerPrefs.GetInt("rated", 0) == 0)
		{
			if (DataAssistant.main.levelProfile.level == 2 || LevelButtonMap.rateAmount==5)
			{
				ShowUniquePage("RateUsPopup");
				LevelButtonMap.rateAmount = 0;
			} 
			
		}
		LevelButtonMap.rateAmount++;
	}
	
	public void ShowLosePopup(FieldTarget target)
	{
		ShowPage("LosePopup");
		FindObjectOfType<LoseUI>().ShowLosePopup(target);
	}
	
	public void ShowLosePopup()
	{
		ShowPage("LosePopup");
		FindObjectOfType<LoseUI>().ShowLosePopup();
	}
	
	public void QuitOnGame_OnClick()
	{
		FieldData.main.SubtractLive();
		DataAssistant.main.QuitGamePlay();
	}
	
	public void RetryOnGame_OnClick()
	{
		FieldData.main.SubtractLive();
		DataAssistant.main.TryAgain();
	}
	
	static private void RequestLose()
	{
		FieldTarget target = DataAssistant.main.levelProfile.target;
		if (target == FieldTarget.IceFire)
			FindObjectOfType<LoseUI>().ShowLosePopup();
		else
			FindObjectOfType<LoseUI>().ShowLosePopup(target);	
		
	}

	public void ShowSaleOff()
	{
		ShowCoinShopPopup();
		AudioAssistant.Shot("open_popup");
	}
	
	public void ShowCoinShopPopup()
	{
		ShowUniquePage("ShopPanel");
		FindObjectOfType<ShopPanelUtil>().OnCoinPane();
		AudioAssistant.Shot("open_popup");
	}
	
	public void ShowBoosterShopPopup()
	{
		ShowUniquePage("ShopPanel");
		AudioAssistant.Shot("open_popup");

	}
	
	/// <summary>
	/// With zero lives, the lives popup is layered on instead of starting the level; otherwise the
	/// lives and free-coin helpers run loadlevel before DataAssistant loads the level.
	/// </summary>
	public void Play_Onclick()
	{
		if (LivesUtil.LifeCounter == 0)
		{
			ShowUniquePage("MoreLives");
			AudioAssistant.Shot("open_popup");
		}
		else
		{
			LivesUtil.main.loadlevel();
			FreeCoinLuckyUtils.main.loadlevel();
			DataAssistant.main.LoadLevel();
        }
	}
	
	public void TryAgain_OnClick()
	{
		FieldData.unable =true;
		HideAll();
		DataAssistant.main.TryAgain();
	}
	
	public void Next_OnClick()
	{
		DataAssistant.main.NextLevel();
		SessionAssistant.main.HideHeartEffect();
		FieldData.unable = true;
	}
	
	public void Retry_OnClick()
	{
		DataAssistant.main.TryAgain();
	}
	
	public void Close_OnClickWinOrLose()
	{
		if (isQuitGame) return;
		
		FieldData.unable = false;
		isQuitGame = true;
		DataAssistant.main.QuitGamePlay();
	}

	public void ShowVideoMovePopup()
	{
		ShowUniquePage("VideoPopupMove");
		AudioAssistant.Shot("open_popup");
	}
	
	public void ShowVideoTimePopup()
	{
		ShowUniquePage("VideoPopupTime");
		AudioAssistant.Shot("open_popup");
	}
	
	public void Close_OnClickExtra()
	{
		SessionAssistant.main.CloseExtra();
	}

	public void Close_OnClickCancelVideo()
	{
		Close_OnClickExtra();
	}
	
	public void Close_OnClickBuyExtra()
	{
		SessionAssistant.main.CloseExtra();
	}
	
	public void QuitApplication_OnClick()
	{
		// Scene number 0 quits the application; any other scene leaves gameplay instead.
		if (DataAssistant.SceneNumber == 0)
		{
			HideAll();
			Application.Quit();
		}
		else
			DataAssistant.main.QuitGamePlay();
	}
	
	bool isQuitMenu;
	
	/// <summary>
	/// isQuitMenu makes repeated calls load the loading scene only once; CURRENT_SCENE is set to
	/// Main before the load.
	/// </summary>
	public void QuitMainScene()
	{
		if (isQuitMenu)
			return;
		
		Debug.Log("Load Main");
		LoadingScene.CURRENT_SCENE = "Main";
		SceneManager.LoadScene("LoadingScene");
		isQuitMenu = true;
	}
	
	static private Dictionary<string, int> lz;
	public void OnClick_Booster(GameObject obj)
	{

        // The button name must be prefix_id; the part after the first underscore is parsed, so
        // Booster_3 gives 3, and a non-numeric part makes int.Parse throw.
        int id = int.Parse(obj.name.Split('_')[1]);
		BoosterObj booster = new BoosterObj(id, 1);
		// If boosters contains an equal BoosterObj, that booster's flag in
		// DataAssistant.main.boosters is toggled; otherwise the shop popup mapped in shopNames
		// opens, and an id missing from the map throws.
		if (FieldData.main.boosters.Contains(booster))
		{
			Debug.Log("Name");
			obj.transform.GetComponent<NumberUI>().Show();
			DataAssistant.main.boosters[id] = !DataAssistant.main.boosters[id];
		}
		else
		{
			AudioAssistant.Shot("open_popup");
			ShowUniquePage(shopNames[id]);
		}
	}
	
	static private Dictionary<string, int> ma;
	public void OnClick_UseExtraMove(GameObject obj)
	{
        // The name suffix is the number of extra moves wanted. The move is used only if booster id
        // 11 is held with at least that count; otherwise ExtraMovePopup opens.
        int num = int.Parse(obj.name.Split('_')[1]);
		BoosterObj booster = new BoosterObj(11, num);
		if (FieldData.main.boosters.Contains(booster))
		{
			if (num <= FieldData.main.boosters.Find((BoosterObj item) => item.id == booster.id).number)
		        SessionAssistant.main.UseExtraMove(booster);
			else
				ShowUniquePage("ExtraMovePopup");
		}
		else
			ShowUniquePage("ExtraMovePopup");
	}
	
	
    static private Dictionary<string, int> mc;
	public void OnClick_UseExtraTime(GameObject obj)
	{
		Debug.Log("OnClick use extra time");
        // Same flow as OnClick_UseExtraMove, but for booster id 7, with HourglassPopup as the
        // fallback.
        int num = int.Parse(obj.name.Split('_')[1]);
		BoosterObj booster = new BoosterObj(7, num);
		Debug.Log(FieldData.main.boosters.Contains(booster) + " : Contain");
		if (FieldData.main.boosters.Contains(booster))
		{
			if (num <= FieldData.main.boosters.Find((BoosterObj item) => item.id == booster.id).number)
				SessionAssistant.main.UseExtraTime(booster);
			else
				ShowUniquePage("HourglassPopup");
		}
		else
			ShowUniquePage("HourglassPopup");
	}

	/// <summary>
	/// Inspector-defined page: name is the key ShowPage takes, and panels lists the CPanel names
	/// shown together.
	/// </summary>
	[System.Serializable]
	public struct Page
	{
		public string name;
		public string[] panels;
	}
	#endregion
}
