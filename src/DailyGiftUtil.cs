/*
 * Runs a nine-card daily gift. PlayGift spends one Gift booster if there is one, and MoveAllItems
 * spins and shuffles the cards with iTween. SelectRandom then grants a random reward, and
 * ShowUIReward shows it for a second before onCompleteReward restores the grid. Initialize must
 * run before any card work because it captures the nine grid children, their start positions and
 * their sprites. It runs in Start and again at each PlayGift. isPlaying blocks closing while the
 * sequence runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
public class DailyGiftUtil : MonoBehaviour
{
	public const int AMOUNT_COIN1 =50;
	public const int AMOUNT_COIN2 =100;
	public const int AMOUNT_COIN3 =1000;

	public ShowReward showReward;

	public GameObject[] moneyObject;
	public GameObject grid;

	public Sprite replaceSprite;

	private GameObject[] items;
	private Vector3[] positions;
	private Vector3[] beginPositions;

	private Sprite[] sprites;

	bool isPlaying;

	void Awake()
	{
	}
	// Use this for initialization
	void Start ()
	{
		Initialize();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Close_DailyGift();
		}
	}
	/// <summary>
	/// OnEnable runs before Start on the first enable, while items is still null, hence the guard.
	/// On later enables it stops any highlight left playing on a card.
	/// </summary>
	void OnEnable ()
	{
		if (items != null) {
			for (int i = 0; i < 9; i++) {
				items [i].GetComponent<Animation> ().Stop ("highlightleft");
			}
		}
	}
	/// <summary>
	/// Needs grid to have at least nine children; child i becomes card i. The shine effect is
	/// switched off on every card so that only the winning card shows it later.
	/// </summary>
	void Initialize ()
	{
		items = new GameObject[9];
		beginPositions = new Vector3[9];

		sprites = new Sprite[9];

		for (int i = 0; i < 9; i++) {
			items [i] = grid.transform.GetChild (i).gameObject;
			beginPositions [i] = items [i].transform.position;
			 
			sprites[i] = items[i].GetComponent<Image>().sprite;

			items [i].GetComponent<_2dxFX_Shiny_Reflect> ().enabled = false;
		}

		positions = GenerateRandomArray ();
	}
	/// <summary>
	/// True while no reward is pending. MoveAllItems clears it once a reward is granted, and
	/// ShowUIReward sets it back.
	/// </summary>
	bool unableGift = true;
	public void PlayGift ()
	{
		isPlaying = true;

		Initialize ();

		// The animation runs only when DailyGift allows a gift and no reward is pending. A missing
		// Gift booster does not stop it.
		if (DailyGift.main.canGift == "yes" && unableGift) {
			if (FieldData.main.getBooster (ConstantObj.Gift) > 0) {

				FieldData.main.DecreaseBooster (new BoosterObj (ConstantObj.Gift, 1));
				FieldData.main.SaveGameData ();
			}

			AudioAssistant.Shot("dailyGift");

			StartCoroutine (MoveAllItems ());
		}
	}
	public void SelectItem ()
	{
		if (unableGift) {
			int index = SelectRandom ();
			StartCoroutine (ShowUIReward (index));
		}
	}
	IEnumerator ShowUIReward(int index)
	{
		showReward.SetSprite (index);
		showReward.SetActive (true);

		yield return new WaitForSeconds (1f);

		isPlaying = false;

		showReward.SetActive (false);

		DailyGift.main.canGift = "no";

		onCompleteReward ();

		// Whether any Gift boosters remain decides whether DailyGift goes back to waiting or stays
		// active.
		if (FieldData.main.getBooster (ConstantObj.Gift) <= 0) {
			DailyGift.main.SetWaitDailyGift ();
		} else {
			DailyGift.main.ActiveDailyGift ();
		}

		unableGift = true;
	}
	int SelectRandom ()
	{
		// Int Range excludes its upper bound, so rnd is 0..8 and matches a card index. Indexes 0,
		// 5 and 8 pay coins and the rest pay one booster each, so the default branch is never
		// reached.
		int rnd = UnityEngine.Random.Range (0, 9);

		switch (rnd) {
		case 0:
			RewardCoin(AMOUNT_COIN1);
			break;
		case 5:
			RewardCoin(AMOUNT_COIN2);
			break;
		case 8:
			RewardCoin(AMOUNT_COIN3);
			break;
		case 1:
			RewardBooster(ConstantObj.MagicCombo);
			break;
		case 2:
			RewardBooster(ConstantObj.MagicWizard);
			break;
		case 3:
			RewardBooster(ConstantObj.FreeMove);
			break;
		case 4:
			RewardBooster(ConstantObj.MagicWand);
			break;
		case 6:
			RewardBooster(ConstantObj.MagicBroom);
			break;
		case 7:
			RewardBooster(ConstantObj.MagicBook);
			break;
		default:
			break;
		}

		return rnd;
	}
	void RewardCoin (int coinNumber)
	{
		FieldData.main.coin += coinNumber;
		FieldData.main.SaveGameData ();

		NotificationCenter.DefaultCenter.PostNotification (new Notification (this, "ChangeCoinValue", null));
	}
	void RewardBooster (int rnd)
	{
		FieldData.main.AddBooster (new BoosterObj (rnd, 1));
		FieldData.main.SaveGameData ();
	}
	public void Close_DailyGift()
	{
		if (!isPlaying) {
			UIServer.main.HideAll();
		}
	}
	void EmitParticleSystem ()
	{
	}

	IEnumerator MoveAllItems ()
	{
		for (int i = 0; i < 9; i++) {
			iTween.RotateBy (items [i], iTween.Hash ("y", 2f, "time", 1f, "easeType", iTween.EaseType.linear));
		}

		yield return new WaitForSeconds (1);

		for (int j = 0; j < 3; j++) {
			moneyObject [j].SetActive (false);
		}

		// Each card returns to its start position and shows replaceSprite, then slides to card 4's
		// position in 0.3 s.
		for (int i = 0; i < 9; i++) {
			items [i].transform.position = beginPositions [i];
			Vector3 cen = items [4].transform.position;

			onCompleteRotation(items [i]);

			iTween.MoveTo (items [i], iTween.Hash ("position", cen, "time", 0.3f, "easeType", iTween.EaseType.linear));
		}

		yield return new WaitForSeconds (0.3f);

		// Card i then slides to positions[i], so the cards end in a new order on the same nine
		// spots.
		for (int i = 0; i < 9; i++) {
			Vector3 cen = positions [i];

			iTween.MoveTo (items [i], iTween.Hash ("position", cen, "time", 0.3f, "easeType", iTween.EaseType.linear));
		}

		yield return new WaitForSeconds (0.3f);
		// The reward is paid here, before the reveal, and the card with the same index shines.
		int rnd = SelectRandom ();

		items [rnd].GetComponent<_2dxFX_Shiny_Reflect> ().enabled = true;
		items [rnd].GetComponent<Animation> ().Play ("highlightleft");

		unableGift = false;

		yield return StartCoroutine (ShowUIReward (rnd));
	}
	void onCompleteRotation (GameObject go)
	{
		go.GetComponent<Image> ().sprite = replaceSprite;
	}
	void onCompleteReward ()
	{
		for (int i = 0; i < 9; i++) {
			items [i].transform.position = beginPositions [i];

			items[i].GetComponent<Image>().sprite = sprites[i];
		}
		for (int j = 0; j < 3; j++) {
			moneyObject [j].SetActive (true);
		}
	}
	/// <summary>
	/// Swaps each slot of 0..8 with a random slot, so every index stays exactly once and no spot is
	/// shared. For example, a first draw of 3 gives {3,1,2,0,...}, so g[0] is card 3's position.
	/// </summary>
	Vector3[] GenerateRandomArray ()
	{
		int[] a = new int[9]{ 0, 1, 2, 3, 4, 5, 6, 7, 8 };

		for (int i = 0; i < 9; i++) {
			int rnd = UnityEngine.Random.Range (0, 9);
			int tmp = a [i];

			a [i] = a [rnd];
			a [rnd] = tmp;
		}

		Vector3[] g = new Vector3[9];

		for (int i = 0; i < 9; i++) {
			g [i] = items [a [i]].transform.position;
		}

		return g;
	}
}
