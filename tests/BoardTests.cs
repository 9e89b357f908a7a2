// The board jobs: enter a level, play, win, lose, out-of-moves offers, pause and the quick finish;
// then the rules they rest on (lines and the bombs they make, gravity, the first board, stars, goals).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Board tests, and the shared helpers the other test classes call. BoosterTests reaches Enter, At,
/// Settle, Paint and OutOfMoves through a static import. Every test owns its GameRun through a
/// using declaration, so each one starts a fresh game.
/// </summary>
public class BoardTests
{
    /// <summary>Starts the program and enters level n the way the level popup's Play does.</summary>
    public static GameRun Level(int n, int seed = 1)
    {
        var run = new GameRun().Start();
        Assert.True(run.Scene("Main"));
        Assert.True(run.Until(() => DataAssistant.main.isLoadDataDone));
        // A player past the tutorials: none of them holds the board.
        FieldData.main.tutorials.Clear();
        return Enter(run, n, seed);
    }

    /// <summary>
    /// Can also be called on a run that has already played a level and is back at the menu. The
    /// replay part of the win test does this.
    /// </summary>
    public static GameRun Enter(GameRun run, int n, int seed = 1)
    {
        // The seed is set before the level loads, so the random draws made while the board is
        // built repeat for a given seed. The seed loops over the first board and the combo pair
        // depend on this.
        UnityEngine.Random.InitState(seed);
        DataAssistant.main.SetLevelProfile(n);
        DataAssistant.main.LoadLevel();
        Assert.True(run.Scene("Game"));
        // Both checks are needed. The assistant object must exist, and its field must be built,
        // before any slot can be read.
        Assert.True(run.Until(() => FieldAssistant.main && FieldAssistant.main.field != null));
        Settle(run, 0.5f);
        return run;
    }

    /// <summary>Recolours the colour chips; (x + 2y) % 5 has no line of three anywhere.</summary>
    public static void Paint(Func<int, int, int> colour = null)
    {
        foreach (var s in FieldAssistant.main.slots.Values)
            if (s.GetChip() && s.GetChip().chipType == "SimpleChip")
                s.GetChip().id = colour != null && colour(s.x, s.y) >= 0 ? colour(s.x, s.y) : (s.x + 2 * s.y) % 5;
    }

    public static Chip At(int x, int y) => FieldAssistant.main.GetSlot(x, y).GetChip();

    /// <summary>Plays until the board has settled (or the level ended).</summary>
    public static void Settle(GameRun run, float seconds = 1.5f)
    {
        run.Until(() => false, seconds);
        run.Until(() => SessionAssistant.main.CanIWait() || SessionAssistant.main.wait);
    }

    // Row 0 reads 4 4 2 ... with a 4 above the 2: dragging it down lines up three 4s.
    public static void ThreeInRow(GameRun run)
    {
        // From the pattern, the cell above (2,0) is (2+2·1)%5 = 4 and (2,0) itself is 2. The
        // dragged 2 lands at (2,1) between 3 and 0, so it makes no second line.
        Paint((x, y) => y == 0 && x < 2 ? 4 : -1);
        run.Do("drag Slot_2x1 Slot_2x0");
    }

    /// <summary>
    /// With one move left, the single line spends the last move. The level's target is not met, so
    /// both the offer page and the video page open together. Callers must leave the score short of
    /// the goal.
    /// </summary>
    public static void OutOfMoves(GameRun run)
    {
        SessionAssistant.main.movesCount = 1;
        ThreeInRow(run);
        Settle(run);
        Assert.True(run.Until(() => Page("UseExtraMovePopup")));
        Assert.True(Page("VideoPopupMove"));
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so a page that is hidden counts as absent.
    /// </summary>
    public static bool Page(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Throws if the path finds nothing, so a missing label fails the test at this line.
    /// </summary>
    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

    [Fact]
    public void EnteringALevelShowsItsMovesTargetAndBackground()
    {
        // Goes through the title's Play button rather than Level, so it checks the level the
        // button itself picks. Level 1 is a moves game with a score target of 1000. It shows no
        // timer, and entering it sets the "begin" pref that BootTests uses to send Play to the
        // map.
        using var run = new GameRun().Start();
        Assert.True(run.Scene("Main"));
        Assert.True(run.Until(() => DataAssistant.main.isLoadDataDone));
        FieldData.main.tutorials.Clear();
        run.Do("click Btn_Play");
        Assert.True(run.Scene("Game"));
        run.Until(() => false, 0.5f);
        Assert.Equal("20", Text("Canvas/MoveObject/Moves"));
        Assert.Null(GameObject.Find("Canvas/TimerObject"));
        Assert.Equal("1000", Text("Canvas/Target/Score"));
        Assert.Equal(new[] { "Score" }, GamePlayUI.main.target.Where(t => t.activeSelf).Select(t => t.name));
        Assert.True(GameObject.Find("Canvas/Background").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(GameObject.Find("Canvas/Background").transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("begin"));
        Assert.Equal("Reach 1000 points in 20 moves", Text("Canvas/Instruction"));
    }

    [Fact]
    public void ASwapThatLinesUpClearsRefillsAndScoresAndOneThatDoesNotGoesBack()
    {
        using var run = Level(1);
        // Paint with no callback leaves no line anywhere, so only the swaps below can make one.
        Paint();
        Chip a = At(5, 5), b = At(6, 5);
        // Row 5 reads 4 0 1 2 around x 4 to 7. Swapping gives 4 1 0 2, and column 5 then holds 3 1
        // 2. No line forms, so the chips return and no move is spent.
        run.Do("drag Slot_5x5 Slot_6x5");
        Settle(run);
        Assert.Same(a, At(5, 5));
        Assert.Same(b, At(6, 5));
        Assert.Equal(20, SessionAssistant.main.movesCount);

        // When the line in row 0 clears, the chip at (1,1) falls exactly one cell.
        Chip above = At(1, 1);
        ThreeInRow(run);
        Settle(run);
        Assert.Equal(19, SessionAssistant.main.movesCount);
        Assert.Equal("19", Text("Canvas/MoveObject/Moves"));
        Assert.True(SessionAssistant.main.score >= 15);
        Assert.Equal(SessionAssistant.main.score.ToString(), Text("Canvas/Points"));
        Assert.Same(above, At(1, 0));
        Assert.All(FieldAssistant.main.slots.Values, s => Assert.NotNull(s.GetChip()));
        // The board dump prints one line per row, top row first. Its first line therefore starts
        // with the id at (0,8).
        var board = run.Do("show").Split('\n').SkipWhile(l => l != "board:").Skip(1).ToList();
        Assert.Equal(9, board.Count);
        Assert.StartsWith(At(0, 8).id + " ", board[0]);
    }

    [Fact]
    public void ReachingTheGoalRecordsStarsAndNextOpensTheFollowingLevel()
    {
        using var run = Level(1);
        // A score of 2000 is already past the 1000 target, so the last move wins. The record must
        // show two stars.
        SessionAssistant.main.score = 2000;
        OutOfMovesWon(run);
        int score = SessionAssistant.main.score;
        Assert.Equal("Score: " + score + "/1000", Text("Canvas/UIServer/WinPopup/Type_"));
        var rec = GameRun.Pref("GameLevel").ToArray<OnePF.JSON>("levels").Single();
        Assert.Equal((1, 2, score), (rec.ToInt("lv"), rec.ToInt("star"), rec.ToInt("highScore")));
        run.Do("click WinPopup/Btn_Next");
        Assert.True(run.Scene("Menu"));
        Assert.Equal(2, DataAssistant.main.levelProfile.level);

        // A replay with a lower score keeps the record.
        Enter(run, 1);
        SessionAssistant.main.score = 1000;
        OutOfMovesWon(run);
        Assert.Equal(score, GameRun.Pref("GameLevel").ToArray<OnePF.JSON>("levels").Single().ToInt("highScore"));
    }

    [Fact]
    public void AnImprovedRecordShowsOnTheWinPageAndKeepsTheLaterLevelsRecords()
    {
        // Starts at the menu with GameLevel set to MenuTests.Records before boot. Then the
        // tutorials are cleared by hand, as Level would do.
        using var run = MenuTests.ToMenu(r => PlayerPrefs.SetString("GameLevel", MenuTests.Records));
        FieldData.main.tutorials.Clear();
        Enter(run, 1);
        SessionAssistant.main.score = 9500;
        OutOfMovesWon(run);
        Assert.Equal("HighScore: " + SessionAssistant.main.score, Text("Canvas/UIServer/WinPopup/Point_"));
        run.Do("click WinPopup/Btn_Next");
        Assert.True(run.Scene("Menu"));
        // After Next the level popup for the following level opens by itself. It must still show
        // that level's saved record.
        Assert.True(run.Until(() => Page("Canvas/UIServer/LevelPopup"), 2));
        Assert.Equal("Highscore: 4500", Text("Canvas/UIServer/LevelPopup/Score"));
    }

    /// <summary>
    /// Same steps as OutOfMoves, but the caller's preset score already meets the goal. The last
    /// move therefore ends in the win page instead of the offers.
    /// </summary>
    static void OutOfMovesWon(GameRun run)
    {
        SessionAssistant.main.movesCount = 1;
        ThreeInRow(run);
        Settle(run);
        Assert.True(run.Until(() => Page("WinPopup")));
    }

    [Fact]
    public void DecliningTheOffersLosesAndRetryTakesALife()
    {
        // Level 3 has a web target. The lose page must show the web result and hide the ice
        // result.
        using var run = Level(3);
        OutOfMoves(run);
        // The video page closes first and leaves the offer page open. Closing the offer page as
        // well is what loses.
        run.Do("click VideoPopupMove/Btn_Close");
        Assert.False(Page("VideoPopupMove"));
        run.Do("click UseExtraMovePopup/Btn_Close");
        Assert.True(Page("LosePopup"));
        // Gives the lose page a few frames before its texts are read.
        run.Until(() => false, 0.2f);
        Assert.Equal("Level 3 Failed", Text("Canvas/UIServer/LosePopup/Tittle/Text"));
        Assert.True(Page("LosePopup/ResultWeb"));
        Assert.False(Page("LosePopup/ResultIce"));
        Assert.Equal("0/12", Text("LosePopup/ResultWeb/Text"));
        run.Do("click LosePopup/Btn_Retry");
        Assert.True(run.Scene("Menu"));
        // New players start with 5 lives, so a retry leaves 4.
        Assert.Equal(4, PlayerPrefs.GetInt("LifeCounter"));
    }

    [Fact]
    public void OutOfMovesTheStockTheBuyPageOrTheVideoAddMoves()
    {
        using var run = Level(1);
        // Puts some ExtraMove stock in, so the first X_5 spends stock instead of opening the buy
        // page.
        FieldData.main.AddBooster(new BoosterObj(ConstantObj.ExtraMove, 5));
        OutOfMoves(run);
        run.Do("click UseExtraMovePopup/X_5");
        Assert.Equal(5, SessionAssistant.main.movesCount);
        Assert.True(FieldData.main.getBooster(ConstantObj.ExtraMove) <= 0);
        Assert.False(Page("UseExtraMovePopup"));

        // The stock is now used up. The same click opens the buy page, and the video page beside
        // it adds 3 moves and lets play go on.
        OutOfMoves(run);
        run.Do("click UseExtraMovePopup/X_5");
        Assert.True(Page("ExtraMovePopup"));
        run.Do("click VideoPopupMove/Btn_Video");
        Assert.True(run.Until(() => SessionAssistant.main.movesCount == 3, 1));
        Assert.False(SessionAssistant.main.wait);
    }

    [Fact]
    public void OutOfTimeThePageShowsTheHourglassStock()
    {
        using var run = Level(2);
        FieldData.main.AddBooster(new BoosterObj(ConstantObj.Hourglass, 2));
        FieldData.main.AddBooster(new BoosterObj(ConstantObj.ExtraMove, 5));
        // timeLeft is private, so it is set through reflection. At 1 second the clock runs out
        // within the 3 seconds waited.
        typeof(SessionAssistant).GetField("timeLeft", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(SessionAssistant.main, 1f);
        Assert.True(run.Until(() => Page("UseExtraTimePopup"), 3));
        // Both Hourglass and ExtraMove stock are present. The "2" shows that the page reads the
        // Hourglass count.
        Assert.Equal("2", Text("UseExtraTimePopup/Stock"));
    }

    [Fact]
    public void TheSettingPopupPausesTheClockAndHomeQuitsWithALife()
    {
        // In level 2, movesCount falls while time passes, so this test uses it as the clock.
        using var run = Level(2);
        run.Do("click Btn_Setting");
        // The setting page stops game time. The 3 seconds of play below must then leave the count
        // as it was.
        Assert.Equal(0, Time.timeScale);
        int left = SessionAssistant.main.movesCount;
        run.Do("wait 3");
        Assert.Equal(left, SessionAssistant.main.movesCount);
        run.Do("click Btn_Continue");
        Assert.Equal(1, Time.timeScale);
        run.Do("wait 2");
        Assert.True(SessionAssistant.main.movesCount < left);
        run.Do("click Btn_Setting");
        run.Do("click Btn_Home");
        Assert.True(run.Scene("Menu"));
        // Leaving by Home costs a life, from 5 to 4. Time scale must be back to 1 at the menu.
        Assert.Equal(4, PlayerPrefs.GetInt("LifeCounter"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void HomeFromThePauseOrQuitFromTheLosePageLeavesTheMapLiveAndQuittable()
    {
        using var run = Level(3);
        // Checks that the map answers input after leaving a level. It opens level 1's popup and
        // closes it again with Escape.
        void LevelPopupOpens()
        {
            Assert.True(run.Scene("Menu"));
            run.Do("wait 0.1");
            run.Do("level 1");
            Assert.True(Page("LevelPopup"));
            run.Do("key Escape");
        }
        run.Do("click Btn_Setting");
        run.Do("click Btn_Home");
        LevelPopupOpens();
        Enter(run, 3);
        OutOfMoves(run);
        run.Do("click VideoPopupMove/Btn_Close");
        run.Do("click UseExtraMovePopup/Btn_Close");
        run.Do("click LosePopup/Btn_Quit");
        LevelPopupOpens();
        // The Escape inside the helper has already closed the popup. This one, on the bare map,
        // leads to Btn_Yes, which asks the engine to quit.
        run.Do("key Escape");
        run.Do("click Btn_Yes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void SevenTapsOnTheTopBlockFinishTheLevelOnce()
    {
        using var run = Level(1);
        // Six taps are not enough to finish the level.
        for (int i = 0; i < 6; i++) run.Do("tap TopBlock");
        Assert.False(Page("WinPopup"));
        // Fourteen taps in all pass the seven-tap mark twice. Even so, only one level record is
        // written and the level achievement counts 1.
        for (int i = 0; i < 8; i++) run.Do("tap TopBlock");
        Assert.True(Page("WinPopup"));
        Assert.Single(GameRun.Pref("GameLevel").ToArray<OnePF.JSON>("levels"));
        Assert.Equal(1, GameRun.Pref("GameAchieve").ToInt("acvLevel"));
    }

    [Theory]
    [InlineData("FireBomb", "0x0 1x0 2x1 3x0", "4x0")]
    [InlineData("BookBomb", "0x0 1x0 2x1 3x0 4x0", "")]
    [InlineData("CrystalBomb", "0x0 1x0 2x1 2x2 3x0", "2x0")]
    public void LongerLinesAndCrossingLinesMakeTheirBombOnTheSwappedCell(string bomb, string fours, string zeros)
    {
        using var run = Level(1);
        // Four in row 0, five, or three in row 0 crossing three in column 2, once the swap is made.
        Func<string, int, int, bool> has = (cells, x, y) => cells.Split(' ').Contains(x + "x" + y);
        // The cells are written as "xXy". The FireBomb row needs a 0 at (4,0) because the pattern
        // puts a 4 there, which would stretch the line to five. The drag moves the 4 at (2,1) into
        // (2,0). In the CrystalBomb case the 4 at (3,0) moves in instead, finishing row 0 and
        // column 2 at once.
        Paint((x, y) => has(fours, x, y) ? 4 : has(zeros, x, y) ? 0 : -1);
        run.Do(bomb == "CrystalBomb" ? "drag Slot_3x0 Slot_2x0" : "drag Slot_2x1 Slot_2x0");
        // The board is read after only a tenth of a second of play.
        run.Until(() => false, 0.1f);
        Assert.Equal(bomb, At(2, 0).chipType);
        // Level 1 has no bomb of its own, so exactly one bomb means the line made exactly one.
        Assert.Equal(1, FieldAssistant.main.slots.Values.Count(s => s.GetChip() && s.GetChip().chipType.EndsWith("Bomb")));
    }

    [Fact]
    public void ChipsFallAcrossPassThroughCellsAndTheFirstBoardHasNoLine()
    {
        for (int seed = 1; seed <= 3; seed++)
        {
            using var run = Level(9, seed);
            var ids = new int?[9, 9];
            // Empty cells and chips with a negative id become null. They then break any
            // comparison, because a null cell is skipped and a null neighbour never equals a
            // number.
            foreach (var s in FieldAssistant.main.slots.Values) ids[s.x, s.y] = s.GetChip() && s.GetChip().id >= 0 ? s.GetChip().id : null;
            for (int x = 0; x < 9; x++)
                for (int y = 0; y < 9; y++)
                {
                    if (ids[x, y] == null) continue;
                    // Testing forward from every cell covers each triple once. The x < 7 and y < 7
                    // bounds keep x+2 and y+2 inside the 9×9 board.
                    Assert.False(x < 7 && ids[x + 1, y] == ids[x, y] && ids[x + 2, y] == ids[x, y], $"row at {x},{y}");
                    Assert.False(y < 7 && ids[x, y + 1] == ids[x, y] && ids[x, y + 2] == ids[x, y], $"column at {x},{y}");
                }
            // The falling check needs only one board, so it runs for seed 1 alone.
            if (seed > 1) continue;
            // Level 9's column 4 has pass-through cells: the chip over them falls straight onto the cell below.
            int gap = Enumerable.Range(1, 7).First(y => FieldAssistant.main.field.slots[4, y] == 2);
            var lower = FieldAssistant.main.GetSlot(4, gap - 1);
            // The Top link of the cell below the gap skips the pass-through cells. It points to a
            // real cell above them.
            var upper = lower[Side.Top];
            Assert.True(upper.y > gap);
            Chip falling = upper.GetChip();
            lower.GetChip().DestroyChip();
            Settle(run);
            Assert.Same(falling, lower.GetChip());
        }
    }

    [Fact]
    public void StarsLightAboveEachThresholdAndTheRecordCountsFromIt()
    {
        using var run = Level(1);
        var first = GameObject.Find("Canvas/Stars/Star1").GetComponent<Image>();
        var blank = first.sprite;
        // Exactly 1000 must leave the first star dark; 1001 lights it. The star lights only
        // strictly above its threshold.
        SessionAssistant.main.score = 1000;
        run.Do("wait 0.1");
        Assert.Same(blank, first.sprite);
        SessionAssistant.main.score = 1001;
        run.Do("wait 0.1");
        Assert.NotSame(blank, first.sprite);
        // 1001/3000 is 0.3337, which rounds to 0.33 at two places. The bar shows this at once,
        // while the slider needs the longer wait to reach it.
        Assert.Equal(0.33f, GameObject.Find("Canvas/ScoreBar").GetComponent<Image>().fillAmount, 2);
        run.Do("wait 10");
        Assert.Equal(0.33f, GameObject.Find("Canvas/ScoreSlider").GetComponent<Slider>().value, 2);

        // The starting score of 2985 sits just under three stars. The expected count comes from
        // the final score, so the check holds whatever the line scored.
        SessionAssistant.main.score = 3000 - 15;
        OutOfMovesWon(run);
        int stars = SessionAssistant.main.score >= 3000 ? 3 : 2;
        Assert.Equal(stars, GameRun.Pref("GameLevel").ToArray<OnePF.JSON>("levels").Single().ToInt("star"));
    }

    [Theory]
    [InlineData(3, "web_")]
    [InlineData(4, "ice_")]
    [InlineData(5, "spider")]
    [InlineData(6, "frog")]
    [InlineData(7, "penguine")]
    [InlineData(8, "mission")]
    public void EachTargetIsWonWhenItsCountReachesZero(int level, string counter)
    {
        using var run = Level(level);
        // Each counter is a public field named by the theory row. It is zeroed by reflection so
        // the test does not have to play the target out.
        var f = typeof(SessionAssistant).GetField(counter);
        Assert.True((int)f.GetValue(SessionAssistant.main) > 0);
        run.Do("wait 1");
        Assert.False(Page("WinPopup"));
        f.SetValue(SessionAssistant.main, 0);
        // Levels 6 to 9 offer their reward before the win page.
        Assert.True(run.Until(() => Page("WinPopup") || Page("ShowReward"), 3));
        // Whichever page opened, the win has written exactly one level record.
        Assert.Single(GameRun.Pref("GameLevel").ToArray<OnePF.JSON>("levels"));
    }
}
