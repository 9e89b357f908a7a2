using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs one level: moves or time, score, goals, the shared busy count, the enemies' turns, and the
/// end of the level (win, out-of-moves offers, lose). main is set in Awake.
/// </summary>
public class SessionAssistant : MonoBehaviour
{
	public static SessionAssistant main;

	/// <summary>
	/// Busy count: every running effect holds one, and the board neither falls nor matches while it
	/// is above 0.
	/// </summary>
	public int matching;
	// Player moves and bomb events so far; bombs record it at birth.
	public int eventCount;
	public int score;
	// Score multiplier of the cascade: 1 for the first wave of a move, then 2, 3 ...
	public int amountScore = 1;
	// Moves left, or whole seconds left on a Timer level.
	public int movesCount;
	// Bottles left to collect.
	public int mission;
	// True while an end-of-level offer or page is up.
	public bool wait;
	// Webs and ice: totals, left, destroyed.
	public int web;
	public int web_;
	public int destroyedWeb;
	public int ice;
	public int ice_;
	public int destroyedIce;
	// Enemies left per kind.
	public int spider;
	public int frog;
	public int penguine;

	// The level reward popup, set by the scene.
	public ShowReward showReward;

	// Seconds one hourglass adds.
	const int hourglassSeconds = 10;
	// The board must stay settled this long before a turn ends, so effects that wait a moment
	// before they start are not missed.
	const float settleTime = 0.4f;

	bool playing;
	// A move is resolving; the enemies act once it settles.
	bool moved;
	bool firstWave = true;
	// The win waits on the reward popup.
	bool rewardStage;
	// The video offer is open over the extra-moves page.
	bool videoOffer;
	float timeLeft;
	float idle;

	void Awake()
	{
		main = this;
	}

	void Start()
	{
		LevelProfile profile = DataAssistant.main.levelProfile;
		FieldAssistant.main.CreateField();
		mission = FieldAssistant.main.field.getMissionNumber();
		timeLeft = profile.duraction;
		movesCount = profile.gameMode == GameMode.Move ? profile.moveCount : profile.duraction;
		GamePlayUI.main.Initialize();
		playing = true;
		if (profile.isTutorial)
			StartCoroutine(PostInstruction(profile.strTutorial));
	}

	/// <summary>
	/// The level's instruction goes out a frame later, once InstructionUI listens.
	/// </summary>
	IEnumerator PostInstruction(string text)
	{
		yield return null;
		Hashtable data = new Hashtable();
		data.Add("1", text);
		NotificationCenter.DefaultCenter.PostNotification(this, "SetInstruction", data);
	}

	void Update()
	{
		if (!playing || wait)
			return;
		if (DataAssistant.main.levelProfile.gameMode == GameMode.Timer)
			CountTime();

		if (!AnimationAssistant.main.swapRunning && CanIMatch() && FieldAssistant.main.DoMatch())
		{
			idle = 0;
			return;
		}
		if (!CanIAnimate())
		{
			idle = 0;
			return;
		}
		idle += Time.deltaTime;
		if (idle < settleTime)
			return;

		// The board has settled: the cascade is over.
		amountScore = 1;
		firstWave = true;
		if (moved)
		{
			// Each enemy acts once per move; Enemy.Number caps how many move.
			moved = false;
			idle = 0;
			Enemy.Number = 0;
			foreach (Enemy enemy in FindObjectsOfType<Enemy>())
				enemy.EnemyActive();
			return;
		}
		CheckEnd();
	}

	void CountTime()
	{
		timeLeft = Mathf.Max(0, timeLeft - Time.deltaTime);
		int seconds = Mathf.CeilToInt(timeLeft);
		if (seconds != movesCount)
		{
			movesCount = seconds;
			NotificationCenter.DefaultCenter.PostNotification(this, "updateMove");
		}
	}

	/// <summary>
	/// No effect holds the board and nothing falls: lines may be looked for.
	/// </summary>
	public bool CanIMatch()
	{
		return matching == 0 && FieldAssistant.main.IsStable();
	}

	/// <summary>
	/// The board is idle: nothing falls, no effect runs and no swap is under way.
	/// </summary>
	public bool CanIAnimate()
	{
		return CanIMatch() && !AnimationAssistant.main.swaping;
	}

	/// <summary>
	/// The board waits for the player.
	/// </summary>
	public bool CanIWait()
	{
		return CanIAnimate();
	}

	/// <summary>
	/// A swap that counts: one move spent and a new event.
	/// </summary>
	internal void OnMove()
	{
		if (DataAssistant.main.levelProfile.gameMode == GameMode.Move)
		{
			movesCount--;
			NotificationCenter.DefaultCenter.PostNotification(this, "updateMove");
		}
		eventCount++;
		moved = true;
		amountScore = 1;
		firstWave = true;
		idle = 0;
	}

	/// <summary>
	/// A wave of lines is about to clear; each wave after the first of a cascade scores one more.
	/// </summary>
	internal void NextWave()
	{
		if (!firstWave)
			amountScore++;
		firstWave = false;
	}

	/// <summary>
	/// A bomb was dropped in by a booster: it counts as a new event.
	/// </summary>
	public void MatchingCounter()
	{
		eventCount++;
		idle = 0;
	}

	#region End of level

	void CheckEnd()
	{
		LevelProfile profile = DataAssistant.main.levelProfile;
		if (profile.target != FieldTarget.Score && GoalDone(profile.target))
		{
			Win();
			return;
		}
		if (movesCount > 0)
			return;
		// A Score level is won if the first star is reached when the moves or the time run out.
		if (profile.target == FieldTarget.Score && score >= profile.firstStarScore)
		{
			Win();
			return;
		}
		OutOfMoves();
	}

	bool GoalDone(FieldTarget target)
	{
		switch (target)
		{
			case FieldTarget.Web:
				return web_ == 0;
			case FieldTarget.Ice:
			case FieldTarget.IceFire:
				return ice_ == 0;
			case FieldTarget.Enemy:
				return spider + frog + penguine == 0;
			case FieldTarget.Mission:
				return mission == 0;
		}
		return false;
	}

	/// <summary>
	/// Records the level with 1 to 3 stars, then offers the level's reward or shows the win page.
	/// </summary>
	void Win()
	{
		LevelProfile profile = DataAssistant.main.levelProfile;
		playing = false;
		wait = true;
		ControlAssistant.main.endGame = true;
		int stars = score >= profile.thirdStarScore ? 3 : score >= profile.secondStarScore ? 2 : 1;
		FieldLevel.main.CompleteLevel(new LevelObj(profile.level, stars, score));
		FieldAchievement.main.UpdateLevel(profile.level);
		FieldAchievement.main.UpdateGreateScore(score);
		AudioAssistant.Shot("win");

		int reward = FieldData.main.enableReward();
		if (reward == ConstantObj.LuckyWheel)
		{
			// The wheel is spun on the map.
			LevelButtonMap.rewardLuckyWheel = true;
			FieldData.main.RemoveReward(reward);
		}
		else if (reward != -1)
		{
			rewardStage = true;
			showReward.SetActiveAlongTime(reward, reward, 1);
			return;
		}
		UIServer.main.ShowWinPopup();
	}

	/// <summary>
	/// Ends a won level without the reward, once.
	/// </summary>
	public void ShowWinWithoutReward()
	{
		if (!rewardStage)
			return;
		rewardStage = false;
		UIServer.main.ShowWinPopup();
	}

	/// <summary>
	/// Grants the reward confirmed in the reward popup.
	/// </summary>
	public void AddBoosterByReward(int boosterId, int number)
	{
		// -1 when the popup was confirmed without a reward set.
		if (boosterId < 0)
			return;
		FieldData.main.AddBooster(new BoosterObj(boosterId, number));
		FieldData.main.RemoveReward(boosterId);
	}

	/// <summary>
	/// Offers extra moves or time, with the video offer over it.
	/// </summary>
	void OutOfMoves()
	{
		wait = true;
		videoOffer = true;
		if (DataAssistant.main.levelProfile.gameMode == GameMode.Move)
		{
			UIServer.main.ShowPage("UseExtraMovePopup");
			UIServer.main.ShowVideoMovePopup();
		}
		else
		{
			UIServer.main.ShowPage("UseExtraTimePopup");
			UIServer.main.ShowVideoTimePopup();
		}
	}

	/// <summary>
	/// Declining the video goes back to the extra-moves page; declining that loses the level.
	/// </summary>
	public void CloseExtra()
	{
		if (videoOffer)
		{
			videoOffer = false;
			UIServer.main.HideCurrent();
			return;
		}
		Lose();
	}

	void Lose()
	{
		playing = false;
		wait = true;
		ControlAssistant.main.endGame = true;
		FieldTarget target = DataAssistant.main.levelProfile.target;
		if (target == FieldTarget.IceFire)
			UIServer.main.ShowLosePopup();
		else
			UIServer.main.ShowLosePopup(target);
	}

	/// <summary>
	/// Spends owned extra moves (booster 11).
	/// </summary>
	public void UseExtraMove(BoosterObj b)
	{
		FieldData.main.DecreaseBooster(b);
		FieldData.main.SaveGameData();
		movesCount += b.number;
		Resume();
	}

	/// <summary>
	/// Spends owned hourglasses (booster 7), ten seconds each.
	/// </summary>
	public void UseExtraTime(BoosterObj b)
	{
		FieldData.main.DecreaseBooster(b);
		FieldData.main.SaveGameData();
		timeLeft += b.number * hourglassSeconds;
		movesCount = Mathf.CeilToInt(timeLeft);
		Resume();
	}

	/// <summary>
	/// Moves bought with coins in the Game scene are used at once.
	/// </summary>
	public void AddExtraMoves(BoosterObj b)
	{
		UseExtraMove(b);
	}

	public void AddExtraTime(BoosterObj b)
	{
		UseExtraTime(b);
	}

	/// <summary>
	/// Moves given for a finished video.
	/// </summary>
	public void AddExtraMovesAds(int moves)
	{
		movesCount += moves;
		Resume();
	}

	void Resume()
	{
		wait = false;
		videoOffer = false;
		UIServer.main.HideAll();
		AudioAssistant.Shot("addTurn");
		NotificationCenter.DefaultCenter.PostNotification(this, "updateMove");
	}

	/// <summary>
	/// Back from the pause: the pause notice goes.
	/// </summary>
	public void Continue()
	{
		NotifyPause pause = FindObjectOfType<NotifyPause>();
		if (pause)
			pause.SetActive(false);
	}

	/// <summary>
	/// The Home button: leaves the level at the cost of a life.
	/// </summary>
	public void QuitImmediately()
	{
		Time.timeScale = 1;
		UIServer.main.QuitOnGame_OnClick();
	}

	/// <summary>
	/// The hidden cheat: the level is won at once.
	/// </summary>
	public void QuitByCheat()
	{
		if (playing)
			Win();
	}

	/// <summary>
	/// Hides the heart effect of the win page before the next level.
	/// </summary>
	public void HideHeartEffect()
	{
		GameObject heart = GameObject.Find("HeartEffect");
		if (heart)
			heart.SetActive(false);
	}

	#endregion

	#region Effects

	/// <summary>
	/// Shows the banner of a bomb mix ("FireCrystal", "BookBook" ...) over the board for two seconds.
	/// </summary>
	public void ShowEmotional(string comboName)
	{
		GameObject banner = ContainAssistant.main.GetItem(comboName, FieldAssistant.main.transform.position);
		Destroy(banner, 2f);
	}

	/// <summary>
	/// The bomb nearest to from, and the straight side of from to step toward it; null and Side.Null
	/// when there is no bomb.
	/// </summary>
	public Chip FindNearestPowerup(Slot from, out Side side)
	{
		Chip nearest = null;
		int best = int.MaxValue;
		foreach (Slot s in FieldAssistant.main.slots.Values)
		{
			Chip c = s.GetChip();
			if (!c || !Chip.IsBomb(c))
				continue;
			int distance = Mathf.Abs(s.x - from.x) + Mathf.Abs(s.y - from.y);
			if (distance < best)
			{
				best = distance;
				nearest = c;
			}
		}
		side = Side.Null;
		if (nearest)
		{
			int dx = nearest.parentSlot.slot.x - from.x;
			int dy = nearest.parentSlot.slot.y - from.y;
			if (Mathf.Abs(dx) >= Mathf.Abs(dy))
				side = dx > 0 ? Side.Right : Side.Left;
			else
				side = dy > 0 ? Side.Top : Side.Bottom;
		}
		return nearest;
	}

	/// <summary>
	/// Up to three slots the bat should hit first: those holding the level's goal (webs, ice or
	/// enemies). A new list each call.
	/// </summary>
	public List<Slot> FindAuthority()
	{
		List<Slot> found = new List<Slot>();
		FieldTarget target = DataAssistant.main.levelProfile.target;
		foreach (Slot s in FieldAssistant.main.slots.Values)
		{
			Chip c = s.GetChip();
			if ((target == FieldTarget.Web && s.web)
				|| ((target == FieldTarget.Ice || target == FieldTarget.IceFire) && s.GetIce())
				|| (target == FieldTarget.Enemy && c && c.chipType == "Enemy"))
				found.Add(s);
		}
		List<Slot> result = new List<Slot>();
		while (result.Count < 3 && found.Count > 0)
		{
			int i = Random.Range(0, found.Count);
			result.Add(found[i]);
			found.RemoveAt(i);
		}
		return result;
	}

	#endregion
}
