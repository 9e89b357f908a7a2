// The booster jobs on the board: bought boosters, the pre-level book/combo/bat, the tutorials and
// the level rewards, played through the host's commands on the shipped levels.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static BoardTests;

/// <summary>
/// Booster and tutorial tests on the shipped levels. They use the board helpers, but prepare stock,
/// picks and tutorials before the level is entered.
/// </summary>
public class BoosterTests
{
    // Starts the game, gives the stock, picks the pre-level boosters and plays the level.
    static GameRun Play(int level, bool tutorial, int[] picks, params int[] stock)
    {
        var run = new GameRun().Start();
        Assert.True(run.Scene("Main"));
        Assert.True(run.Until(() => DataAssistant.main.isLoadDataDone));
        for (int i = 0; i < stock.Length; i += 2) FieldData.main.AddBooster(new BoosterObj(stock[i], stock[i + 1]));
        if (!tutorial) FieldData.main.tutorials.Remove(level);
        foreach (var id in picks) DataAssistant.main.boosters[id] = true;
        BoardTests.Enter(run, level);
        // When a tutorial is active, the wait also runs until its text has been filled in.
        // Otherwise a test could act before the first step shows.
        Assert.True(run.Until(() => SessionAssistant.main.CanIWait() && (!Tutorial.main.isActive || Tutorial.main.uiTutorial.text.text != ""), 5));
        return run;
    }

    /// <summary>
    /// The range includes both ends. Row(0, 0, 7) names the eight cells Slot_0x0 to Slot_7x0.
    /// </summary>
    static string Row(int y, int from, int to) => string.Join(" ", Enumerable.Range(from, to - from + 1).Select(x => "Slot_" + x + "x" + y));

    [Fact]
    public void BoughtBoostersArmClearSwapSweepAndSpendStock()
    {
        // The stock is booster 10 ×2, 2 ×1 and 4 ×1, and none of booster 3. X_3 therefore opens
        // its sales page instead of arming, and closing that page must leave nothing armed.
        using var run = Play(3, false, new int[0], 10, 2, 2, 1, 4, 1);
        run.Do("click X_3");
        Assert.Contains("pages: MagicWandPopup", run.Do("show"));
        run.Do("click MagicWandPopup/Btn_Close");
        Assert.False(ControlAssistant.main.useBooster);

        var chip = At(4, 1);
        run.Do("click X_10");
        run.Do("tap Slot_4x1");
        run.Until(() => !chip, 3);
        Assert.False(chip);
        // One use takes stock 10 from 2 to 1. The count must agree in memory, on the button and in
        // the saved GameData.
        Assert.Equal(1, FieldData.main.getBooster(10));
        Assert.Equal("1", GameObject.Find("Canvas/X_10/Number/Text").GetComponent<Text>().text);
        Assert.Equal(1, GameRun.Pref("GameData").ToArray<OnePF.JSON>("boosters").First(b => b.ToInt("id") == 10).ToInt("number"));

        // Waits until the board is idle and the next button can be pressed again before using it.
        run.Until(() => SessionAssistant.main.CanIWait() && GameObject.Find("Canvas/X_2").GetComponent<Button>().interactable, 5);
        Chip a = At(0, 7), b = At(0, 8);
        run.Do("click X_2");
        // This booster swaps the two cells even though no line forms. With one unit spent, the
        // count reads -1.
        run.Do("drag Slot_0x7 Slot_0x8");
        run.Until(() => At(0, 8) == a, 3);
        Assert.Equal(a, At(0, 8));
        Assert.Equal(b, At(0, 7));
        Assert.Equal(-1, FieldData.main.getBooster(2));

        run.Until(() => SessionAssistant.main.CanIWait() && GameObject.Find("Canvas/X_4").GetComponent<Button>().interactable, 5);
        var all = FieldAssistant.main.slots.Values.Select(s => s.GetChip()).Where(c => c && c.chipType == "SimpleChip").ToList();
        run.Do("click X_4");
        run.Do("wait 1.5");
        // A chip may still be running its destroy when checked, so either state counts as cleared.
        Assert.All(all, c => Assert.True(!c || c.destroing));
        Assert.Equal(-1, FieldData.main.getBooster(4));
    }

    [Fact]
    public void WandClearsOnlyAChainOfEightTouchingCells()
    {
        // One wand in stock. The first drag of seven cells must neither clear nor spend anything.
        using var run = Play(3, false, new int[0], 3, 1);
        // Along the bottom row and back along the next one.
        var xy = new[] { (0, 0), (1, 0), (2, 0), (3, 0), (3, 1), (2, 1), (1, 1), (0, 1) };
        var cells = xy.Select(c => "Slot_" + c.Item1 + "x" + c.Item2).ToArray();
        var chain = xy.Select(c => At(c.Item1, c.Item2)).ToList();
        run.Do("click X_3");
        run.Do("drag " + string.Join(" ", cells.Take(7)));
        run.Do("wait 1");
        Assert.All(chain, c => Assert.False(c.destroing));
        Assert.Equal(1, FieldData.main.getBooster(3));

        // The wand is still armed after the short drag, so the full eight-cell drag works without
        // pressing X_3 again.
        run.Do("drag " + string.Join(" ", cells));
        run.Do("wait 1.2");
        Assert.All(chain, c => Assert.True(!c || c.destroing));
        Assert.Equal(-1, FieldData.main.getBooster(3));
        Assert.False(ControlAssistant.main.useBooster);
    }

    [Fact]
    public void WandChainOverEmptyBlockCellsBreaksTheirBlocks()
    {
        using var run = Play(9, false, new int[0], 3, 1);
        // Row 6 of level 9 has a one-level block at x 3 and 5.
        run.Do("click X_3");
        // The chain runs through the two block cells. Each block must be gone even though those
        // cells hold no chip.
        run.Do("drag " + Row(6, 0, 7));
        run.Do("wait 0.9");
        Assert.Equal(-1, FieldData.main.getBooster(3));
        Assert.Null(FieldAssistant.main.GetSlot(3, 6).GetBlockByItem());
        Assert.Null(FieldAssistant.main.GetSlot(5, 6).GetBlockByItem());
    }

    [Fact]
    public void InALevelThePopupsSellTheirRowsAndTooFewCoinsOpenTheCoinShop()
    {
        using var run = Play(3, false, new int[0]);
        run.Do("click X_3");
        run.Do("click MagicWandPopup/Wand_3/Shop_Btn");
        // Coins start at 200, so this row costs 90 (200 → 110). Drawing a row spends one of the
        // three bought at once, before the board settles.
        Assert.Equal((110, 3), (FieldData.main.coin, FieldData.main.getBooster(3)));
        run.Do("click X_3");
        run.Do("drag " + Row(0, 0, 7));
        Assert.Equal(2, FieldData.main.getBooster(3));

        // Lets the wand's clearing finish before the out-of-moves steps reset the move count.
        Settle(run);
        OutOfMoves(run);
        run.Do("click UseExtraMovePopup/X_5");
        run.Do("click ExtraMovePopup/ExtraMove_5/Shop_Btn");
        // The 5-move row costs 60 (110 → 50), gives 5 moves and releases the session's wait.
        Assert.Equal((50, 5), (FieldData.main.coin, SessionAssistant.main.movesCount));
        Assert.False(SessionAssistant.main.wait);

        run.Do("click X_4");
        run.Do("click MagicWizardPopup/Wizard_3/Shop_Btn");
        // With 50 coins left, this row is not bought: the coins and the -1 stock stay as they
        // were. The coin tab of the shop opens instead.
        Assert.Equal((50, -1), (FieldData.main.coin, FieldData.main.getBooster(4)));
        Assert.True(GameObject.Find("Canvas/UIServer/ShopPanel/Tab_Coins").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void PickedBookComboAndBatAreOnTheBoardAndTheBirdsClearThreeCells()
    {
        // Picks 1, 5 and 6 with stock 1 ×1, 5 ×1 and 6 ×2. Each pick spends one unit, so booster 6
        // drops to 1 and booster 1 reads -1.
        using var run = Play(9, false, new[] { 1, 5, 6 }, 1, 1, 5, 1, 6, 2);
        var chips = FieldAssistant.main.slots.Values.Select(s => s.GetChip()).Where(c => c).ToList();
        // Level 9's file has one fire bomb of its own.
        Assert.Equal(1, chips.Count(c => c.chipType == "BookBomb"));
        Assert.Equal(2, chips.Count(c => c.chipType == "FireBomb"));
        Assert.Equal(1, chips.Count(c => c.chipType == "CrystalBomb"));
        Assert.Equal(1, FieldData.main.getBooster(6));
        Assert.Equal(-1, FieldData.main.getBooster(1));

        var bat = Object.FindObjectOfType<Bat>();
        Assert.True(bat.slot.GetChip());
        var targets = new System.Collections.Generic.List<Chip>();
        run.Do("tap " + bat.name);
        // The bat's private slot list is read by reflection once the tap has filled it.
        var list = (System.Collections.Generic.List<Slot>)typeof(Bat).GetField("slots", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(bat);
        Assert.Equal(3, list.Count);
        targets.AddRange(list.Select(s => s.GetChip()));
        // The three targets are still whole at 2.5 s and gone by 3.1 s. The bat object is
        // destroyed with them.
        run.Do("wait 2.5");
        Assert.All(targets, c => Assert.False(c.destroing));
        run.Do("wait 0.6");
        Assert.All(targets, c => Assert.True(!c || c.destroing));
        Assert.False(bat);
    }

    [Fact]
    public void TheComboPairIsInNoLineAtTheStart()
    {
        for (int seed = 1; seed <= 10; seed++)
        {
            using var run = new GameRun().Start();
            Assert.True(run.Scene("Main") && run.Until(() => DataAssistant.main.isLoadDataDone));
            FieldData.main.tutorials.Clear();
            FieldData.main.AddBooster(new BoosterObj(5, 1));
            DataAssistant.main.boosters[5] = true;
            Enter(run, 1, seed);
            // Level 1 has no bomb of its own: the Combo's fire bomb, and its crystal bomb on the right.
            int i = System.Array.IndexOf(DataAssistant.main.levelProfile.powerup, 1);
            Assert.True(At(i % 9, 8 - i / 9).chipType == "FireBomb" && At(i % 9 + 1, 8 - i / 9).chipType == "CrystalBomb", "seed " + seed);
        }
    }

    [Fact]
    public void OnACrowdedBoardTheComboPairStillSitsInOneRow()
    {
        using var run = new GameRun().Start();
        Assert.True(run.Scene("Main") && run.Until(() => DataAssistant.main.isLoadDataDone));
        FieldData.main.AddBooster(new BoosterObj(5, 30));
        // A block on every cell: no draw fits, and the pair goes where the last one fell.
        var crowded = (LevelProfile)(OnePF.JSON)DataAssistant.main.LevelProfileMaps[0];
        System.Array.Fill(crowded.block, 1);
        for (int seed = 1; seed <= 30; seed++)
        {
            UnityEngine.Random.InitState(seed);
            DataAssistant.main.levelProfile = crowded;
            DataAssistant.main.boosters[5] = true;
            // Only loads the level data, without waiting for a scene. The powerup array is read
            // straight from the profile afterwards.
            DataAssistant.main.LoadLevel();
            var powerup = DataAssistant.main.levelProfile.powerup;
            int i = System.Array.IndexOf(powerup, 1);
            // (i + 1) % 9 != 0 keeps the fire bomb out of the last column. Otherwise, at i = 8,
            // powerup[i + 1] would be the first cell of the next row.
            Assert.True(i >= 0 && (i + 1) % 9 != 0 && powerup[i + 1] == 2, "seed " + seed);
        }
    }

    [Fact]
    public void WandTutorialRunsItsStepsThenLeavesTheListOnceTheWandIsUsed()
    {
        // With a wand in stock, level 9's tutorial runs. Its first step is the UseWand button, and
        // the second highlights the row 0 cells.
        using var run = Play(9, true, new int[0], 3, 1);
        Assert.True(run.Until(() => GameObject.Find("Canvas/UITutorial/UseWand"), 2));
        run.Do("click Canvas/UITutorial/UseWand");
        Assert.True(run.Until(() => At(0, 0).isTutorial, 2));
        Assert.Contains("Draw a line over the 8 items", run.Do("show"));
        run.Do("drag " + Row(0, 0, 7));
        Assert.False(Tutorial.main.isActive);
        // Completing the step is what removes level 9 from the list and logs the analytics event.
        Assert.DoesNotContain(9, FieldData.main.tutorials);
        Assert.Contains("Analytics: tutorial_complete id_tutorial9", UnityEngine.Engine.Log);
    }

    [Fact]
    public void TutorialIsSkippedWithoutItsBoosterAndBySkip()
    {
        using (var run = Play(9, true, new int[0]))
        {
            // With no wand in stock, level 9's tutorial never starts, and the level stays listed.
            run.Do("wait 1.5");
            Assert.False(Tutorial.main.isActive);
            Assert.False(GameObject.Find("Canvas/UITutorial"));
            Assert.Contains(9, FieldData.main.tutorials);
        }
        using (var run = Play(1, true, new int[0]))
        {
            Assert.True(run.Until(() => At(3, 0).isTutorial, 2));
            // Only the highlighted pair may be swapped while the step shows.
            run.Do("drag Slot_0x0 Slot_1x0");
            // The first drag is not the highlighted pair, so it is refused and no move is spent.
            Assert.Equal(20, SessionAssistant.main.movesCount);
            run.Do("drag Slot_3x0 Slot_3x1");
            Assert.True(run.Until(() => GameObject.Find("Canvas/UITutorial/Message"), 2));
            run.Do("click Canvas/UITutorial/Btn_Skip");
            Assert.False(Tutorial.main.isActive);
            // Skipping ends the tutorial but leaves level 1 listed, unlike completing the wand
            // step above.
            Assert.Contains(1, FieldData.main.tutorials);
        }
    }

    [Fact]
    public void WinningALevelOffersItsRewardOnce()
    {
        using (var run = Play(6, false, new int[0]))
        {
            // QuitByCheat ends the level as a win. Level 6 then offers its reward before the win
            // page.
            SessionAssistant.main.QuitByCheat();
            Assert.True(GameObject.Find("Canvas/ShowReward"));
            run.Do("click Canvas/ShowReward/Btn_Get");
            run.Do("wait 2.5");
            Assert.Contains("pages: WinPopup", run.Do("show"));
            // Taking the reward gives one of booster 10 and drops level 6's entry. Level 7's entry
            // stays.
            Assert.Equal(1, FieldData.main.getBooster(10));
            Assert.DoesNotContain(FieldData.main.rewards, r => r.lv == 6);
            Assert.Contains(FieldData.main.rewards, r => r.lv == 7);
        }
        using (var run = Play(7, false, new int[0]))
        {
            SessionAssistant.main.QuitByCheat();
            // Closing the offer declines it. Booster 2 stays at -1, and level 7's reward remains
            // for a later win.
            run.Do("click Canvas/ShowReward/Btn_Close");
            Assert.Contains("pages: WinPopup", run.Do("show"));
            Assert.Equal(-1, FieldData.main.getBooster(2));
            Assert.Contains(FieldData.main.rewards, r => r.lv == 7);
        }
        using (var run = Play(6, false, new int[0]))
        {
            // A lucky-wheel reward (level 47's) is not offered here: the map opens the wheel.
            FieldData.main.rewards[0] = new RewardObj(6, ConstantObj.LuckyWheel);
            SessionAssistant.main.QuitByCheat();
            Assert.False(GameObject.Find("Canvas/ShowReward"));
            Assert.True(LevelButtonMap.rewardLuckyWheel);
            Assert.DoesNotContain(FieldData.main.rewards, r => r.lv == 6);
        }
    }
}
