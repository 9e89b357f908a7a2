/*
 * Runs the main screen. Start polls PlayerPrefs until a Facebook login or failure is recorded, and
 * hides the Facebook button after a login. Play waits for the data to load, then either goes
 * through the loading scene to the menu or loads the first level profile directly. The Facebook
 * button starts login and waits to grant 100 coins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using GameSparks.Core;

public class UIMain : MonoBehaviour {

	public GameObject btn_Fb;
	public GameObject uiloading;

	void Awake() {

		uiloading.SetActive(false);

	}

	void Start() {

		LoadingScene.CURRENT_SCENE = "Main";

		StartCoroutine(ILoadFB());

	}

	void Update() {
	}

	public void OnClick_PlayGame() {

		// Stops the Facebook polling before loading.
		StopAllCoroutines();

		FreeCoinLuckyUtils.main.loadlevel();
		DailyGift.main.loadlevel();

		uiloading.SetActive(true);

		StartCoroutine(delayLoadScene());

	}

	private IEnumerator delayLoadScene() {

		while (!DataAssistant.main.isLoadDataDone) {
			yield return new WaitForSeconds(0.1f);
		}

		// A stored "begin" value of 1 sends the player to the menu. Any other value starts level
		// profile 0 directly.
		if (PlayerPrefs.GetInt("begin", 0) == 1) {
			LoadingScene.CURRENT_SCENE = "Menu";
			SceneManager.LoadScene("LoadingScene");
		} else {
			DataAssistant.main.levelProfile = DataAssistant.main.LevelProfileMaps[0];
			DataAssistant.main.LoadLevel();
		}
		yield return 0;
	}

	public void OnClick_Achievement() {

		UIServer.main.ShowPage("Achievement");

	}

	public void OnClick_Leaderboard() {

		UIServer.main.ShowPage("Leaderboard");

	}

	public void OnClick_FB() {

		FB_Controller.main.setInit();
        StopCoroutine("ILoadAndWaitMoney");
        // Started by name so StopCoroutine can cancel an earlier wait, which keeps repeated clicks
        // from stacking grants.
        StartCoroutine("ILoadAndWaitMoney");
    }

    private IEnumerator ILoadFB() {

		int iBegin = 1;
		int iFailed = 1;
		while ((iBegin == 1) && (iFailed == 1)) {
			yield return new WaitForSeconds(0.1f);
			iBegin = PlayerPrefs.GetInt("FBlogout", 1);
			iFailed = PlayerPrefs.GetInt("failedFB", 1);
		}

		Debug.Log ("iBegin:" + iBegin);

		if (iBegin != 1) {
			btn_Fb.SetActive (false);
		}
	}

	private IEnumerator ILoadAndWaitMoney() {

		int iBegin = 1;
		int iFailed = 1;
		// Polling ends once either value leaves 1. Only a change of FBlogout grants the coins; a
		// failure alone just ends the wait.
		while ((iBegin == 1) && (iFailed == 1)) {
			yield return new WaitForSeconds(0.1f);
			iBegin = PlayerPrefs.GetInt("FBlogout", 1);
			iFailed = PlayerPrefs.GetInt("failedFB", 1);
		}

		if (iBegin != 1) {
			Hashtable bonusMoney = new Hashtable ();
			bonusMoney.Add ("1",100);
            NotificationCenter.DefaultCenter.PostNotification(this, "SetMoney", bonusMoney);
            FindObjectOfType<RewardLuckyUI> ().OnGetCoin ();
		} else {
			yield return 0;
		}

	}
}
