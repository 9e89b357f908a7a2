// Bombs, bomb mixes, enemies, bottles, webs, ice and blocks on the board, and the rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;
using static BoardTests;

/// <summary>
/// Each test loads a level through BoardTests.Level, places bombs or hits enemies and webs
/// directly, runs frames with wait and Until, then checks the score, the counters on
/// SessionAssistant.main and which chips remain. A destroyed Unity object compares equal to null,
/// which is how removed chips are asserted.
/// </summary>
public class SpecialsTests
{
    static Chip Bomb(int x, int y, Powerup p)
    {
        var bomb = FieldAssistant.main.AddPowerup(x, y, p);
        // A bomb does not go off in the event it was made in.
        SessionAssistant.main.MatchingCounter();
        return bomb;
    }

    /// <summary>
    /// Captures the chips at the given cells now, so later checks see whether those very chips were
    /// destroyed rather than what refilled the cells.
    /// </summary>
    static Chip[] Cells(params (int x, int y)[] cells) => cells.Select(c => At(c.x, c.y)).ToArray();

    [Fact]
    public void AFireBombClearsThreeCellsEachWayAndACrystalItsNeighboursTwice()
    {
        using var run = Level(1);
        Paint();
        // Three cells each way from (4,4), twelve in all.
        var reach = Cells((1, 4), (2, 4), (3, 4), (5, 4), (6, 4), (7, 4), (4, 1), (4, 2), (4, 3), (4, 5), (4, 6), (4, 7));
        // One step further each way, plus a diagonal neighbour, must survive.
        var beyond = Cells((0, 4), (8, 4), (4, 0), (4, 8), (3, 3));
        int score = SessionAssistant.main.score;
        Bomb(4, 4, Powerup.FireBomb).DestroyChip();
        run.Do("wait 0.4");
        // 200 for the bomb plus one ChipScore for each of the twelve cleared chips.
        Assert.Equal(score + 200 + 12 * ScoreConstant.ChipScore, SessionAssistant.main.score);
        Assert.All(reach, c => Assert.True(c == null));
        Assert.All(beyond, c => Assert.True(c != null));

        // At a corner only the three cells beside it are in reach, the first time and again once it stopped.
        Settle(run);
        Paint();
        var near = Cells((1, 0), (0, 1), (1, 1));
        // At (0,0) the crystal clears (1,0), (0,1) and (1,1) yet stays in its cell; once new chips
        // fall in, its second blast within three seconds clears them and removes the crystal,
        // scoring at least 200 more.
        var crystal = Bomb(0, 0, Powerup.CrystalBomb);
        crystal.DestroyChip();
        run.Do("wait 0.6");
        Assert.All(near, c => Assert.True(c == null));
        Assert.Same(crystal, At(0, 0));
        Assert.True(run.Until(() => At(1, 0) && At(0, 1) && At(1, 1), 1));
        near = Cells((1, 0), (0, 1), (1, 1));
        score = SessionAssistant.main.score;
        run.Do("wait 3");
        Assert.True(crystal == null);
        Assert.All(near, c => Assert.True(c == null));
        Assert.True(SessionAssistant.main.score >= score + 200);
    }

    [Fact]
    public void ABookSwappedWithAChipStrikesEveryChipOfThatColour()
    {
        using var run = Level(1);
        Paint();
        Bomb(2, 1, Powerup.BookBomb);
        // The colour is that of the chip the book is swapped with.
        int colour = At(2, 0).id;
        // Every chip of that colour on the board, taken before the swap.
        var struck = FieldAssistant.main.slots.Values.Select(s => s.GetChip()).Where(c => c.id == colour).ToArray();
        int score = SessionAssistant.main.score;
        run.Do("drag Slot_2x1 Slot_2x0");
        run.Do("wait 0.7");
        Assert.All(struck, c => Assert.True(c == null));
        Assert.True(SessionAssistant.main.score >= score + 500);
        // The swap counts as a move, leaving 19.
        Assert.Equal(19, SessionAssistant.main.movesCount);
    }

    /// <summary>
    /// Fire with crystal gives the same mix in either order; two fire bombs fall back to
    /// ColorMixEffect with no points and no banner.
    /// </summary>
    [Theory]
    [InlineData(Powerup.FireBomb, Powerup.CrystalBomb, "FireCrystalMixEffect", 1900, "FireCrystal")]
    [InlineData(Powerup.CrystalBomb, Powerup.FireBomb, "FireCrystalMixEffect", 1900, "FireCrystal")]
    [InlineData(Powerup.CrystalBomb, Powerup.CrystalBomb, "CrystalCrystalMixEffect", 2400, "CrystalCrystal")]
    [InlineData(Powerup.BookBomb, Powerup.FireBomb, "FireBookMixEffect", 2700, "FireBook")]
    [InlineData(Powerup.CrystalBomb, Powerup.BookBomb, "CrystalBookMixEffect", 2700, "CrystalBook")]
    [InlineData(Powerup.BookBomb, Powerup.BookBomb, "BookBookMixEffect", 6000, "BookBook")]
    [InlineData(Powerup.FireBomb, Powerup.FireBomb, "ColorMixEffect", 0, null)]
    public void TwoSwappedBombsRunTheirMix(Powerup a, Powerup b, string mix, int points, string banner)
    {
        using var run = Level(1);
        Paint();
        Bomb(4, 5, a);
        Bomb(4, 4, b);
        int score = SessionAssistant.main.score;
        run.Do("drag Slot_4x5 Slot_4x4");
        Assert.True(run.Until(() => GameObject.Find(mix + "(Clone)") != null, 0.5f));
        // A null banner passes at once.
        Assert.True(run.Until(() => banner == null || GameObject.Find(banner + "(Clone)") != null, 3));
        Assert.True(run.Until(() => SessionAssistant.main.score >= score + points, 3));
        // BookBook turns every occupied cell into a Mix chip within a second.
        if (a == Powerup.BookBomb && b == Powerup.BookBomb)
            Assert.True(run.Until(() => FieldAssistant.main.slots.Values.All(s => !s.GetChip() || s.GetChip().chipType == "Mix"), 1));
        // The mix may run for up to 15 seconds; afterwards every cell must have gravity and a chip
        // again.
        Assert.True(run.Until(() => GameObject.Find(mix + "(Clone)") == null, 15));
        Settle(run);
        Assert.All(FieldAssistant.main.slots.Values, s => Assert.True(s.gravity && s.GetChip() != null));
    }

    [Fact]
    public void ABookBookMixWaitsForItsCellAndThenRuns()
    {
        using var run = Level(1);
        var cell = FieldAssistant.main.GetSlot(4, 4);
        // The mix is made by hand with (4,5) as its side cell; its chip reaches (4,4) only after
        // that cell's own chip is removed, and the banner must still appear.
        var mix = ContainAssistant.main.GetItem<BombMixEffect>("BookBookMixEffect", cell.transform.position);
        mix.sideSlot = FieldAssistant.main.GetSlot(4, 5);
        run.Do("wait 0.1");
        At(4, 4).ParentRemove();
        cell.SetChip(mix.GetChip());
        Assert.True(run.Until(() => GameObject.Find("BookBook(Clone)") != null, 3));
    }

    [Fact]
    public void AnEnemyLosesAnAgePerHitTwoSecondsApartAndDiesForAThousand()
    {
        using var run = Level(5);
        var spiders = Object.FindObjectsOfType<Spider>();
        // Level 5 has two spiders, each starting at age 3.
        Assert.Equal(2, SessionAssistant.main.spider);
        var spider = spiders[0];
        var cell = spider.chip.parentSlot.slot;
        Assert.Equal(3, spider.age);
        int score = SessionAssistant.main.score;
        // Hits come at 0 s, 0 s, 1.5 s, 2.1 s and 4.2 s; only hits two seconds apart count, so the
        // age goes from 3 to 2 at the first, stays 2 until 2.1 s, then drops to 1, then to 0.
        FieldAssistant.main.EnemyCrush(cell.x, cell.y, false);
        FieldAssistant.main.EnemyCrush(cell.x, cell.y, false);
        run.Do("wait 1.5");
        FieldAssistant.main.EnemyCrush(cell.x, cell.y, false);
        Assert.Equal(2, spider.age);
        run.Do("wait 0.6");
        FieldAssistant.main.EnemyCrush(cell.x, cell.y, false);
        run.Do("wait 2.1");
        FieldAssistant.main.EnemyCrush(cell.x, cell.y, false);
        Assert.Equal(0, spider.age);
        // At age 0 the spider counter drops to 1 and the spider is gone a second later, scoring at
        // least 1000; the target label reads 1.
        Assert.Equal(1, SessionAssistant.main.spider);
        run.Do("wait 1");
        Assert.True(spider == null);
        Assert.True(SessionAssistant.main.score >= score + 1000);
        Assert.Equal("1", GameObject.Find("Canvas/Target/Enemy/Spider").GetComponent<UnityEngine.UI.Text>().text);
        // Cells off the board are no enemy's.
        FieldAssistant.main.EnemyCrush(-1, 9, true);

        spider = spiders[1];
        cell = spider.chip.parentSlot.slot;
        // Three hits 2.1 s apart kill the second spider from age 3, after which GameLevel holds
        // one level entry within three seconds.
        for (int i = 0; i < 3; i++) { FieldAssistant.main.EnemyCrush(cell.x, cell.y, false); run.Do("wait 2.1"); }
        Assert.True(run.Until(() => GameRun.Pref("GameLevel").ToArray<OnePF.JSON>("levels").Length == 1, 3));
    }

    [Fact]
    public void AfterAMoveAFrogEatsTheBombBesideIt()
    {
        using var run = Level(6);
        // A frog in a row above y = 1, with a fire bomb placed to its right.
        var frog = Object.FindObjectsOfType<Frog>().First(f => f.chip.parentSlot.slot.y > 1);
        var cell = frog.chip.parentSlot.slot;
        Paint();
        var bomb = Bomb(cell.x + 1, cell.y, Powerup.FireBomb);
        int age = frog.age;
        // One three-in-row move ends the turn; the frog then eats the bomb and its age rises by
        // one.
        ThreeInRow(run);
        run.Do("wait 3");
        Assert.True(bomb == null);
        Assert.Equal(age + 1, frog.age);
    }

    [Theory]
    [InlineData(5)]
    [InlineData(6)]
    public void AnEnemyHopsAnyOfTheFourWaysAndOneOffItsCellSitsOut(int level)
    {
        using var run = Level(level, 2);
        var enemies = Object.FindObjectsOfType<Enemy>();
        bool across = false;
        // Up to twelve rounds, each repainting the board and giving the first enemy three turns,
        // until it is seen to move sideways from a row above 0.
        for (int i = 0; i < 12 && !across; i++)
        {
            var from = enemies[0].chip.parentSlot.slot;
            Paint();
            // A spider moves on every third turn.
            for (int turn = 0; turn < 3; turn++) { Enemy.Number = 0; enemies[0].EnemyActive(); }
            run.Do("wait 1");
            across = from.y > 0 && enemies[0].chip.parentSlot.slot.x != from.x;
        }
        Assert.True(across);

        // An enemy whose chip has left its cell is still given its turns and must not throw.
        enemies[1].chip.ParentRemove();
        for (int turn = 0; turn < 3; turn++) { Enemy.Number = 0; enemies[1].EnemyActive(); }
        run.Do("wait 1");
        Assert.DoesNotContain(Engine.Log, l => l.Contains("NullReferenceException"));
    }

    [Fact]
    public void ABottleAtTheBottomOrOverPassThroughCellsIsCollected()
    {
        using var run = Level(8);
        // Level 8 counts three bottles to collect.
        Assert.Equal(3, SessionAssistant.main.mission);
        var bottle = Object.FindObjectsOfType<Bottle>().First(b => b.chip.parentSlot.slot.x == 2);
        var fixedOne = Object.FindObjectsOfType<Bottle>().First(b => b.chip.parentSlot.slot.x == 4);
        run.Do("wait 1");
        Assert.Equal(3, SessionAssistant.main.mission);
        int score = SessionAssistant.main.score;
        // Clearing column 2 from y 0 to 7 lets that bottle reach the bottom, which drops the
        // mission to 2 and scores at least 1000.
        for (int y = 0; y < 8; y++) At(2, y).DestroyChip();
        Assert.True(run.Until(() => SessionAssistant.main.mission == 2, 5));
        Assert.True(score + 1000 <= SessionAssistant.main.score);
        Assert.True(run.Until(() => bottle.chip.parentSlot == null, 1));

        // The fixed bottle at (4,4) stands over pass-through cells once they are all that is below it.
        for (int y = 0; y < 4; y++) FieldAssistant.main.field.slots[4, y] = 2;
        // One more cleared chip, after which the fixed bottle is collected and the mission drops
        // to 1.
        At(2, 8).DestroyChip();
        Assert.True(run.Until(() => SessionAssistant.main.mission == 1, 3));
        Assert.True(run.Until(() => fixedOne.chip.parentSlot == null, 1));
    }

    [Fact]
    public void LinesAndBlastsOnOrBesideWebsIceAndBlocksTakeALevelOff()
    {
        // Not in a using block: each level run is disposed by hand before the next level is loaded
        // in the same test.
        var run = Level(3);
        // A line through the one-level web at (2,4) and the two-level one at (4,5) above its end.
        Paint((x, y) => y == 4 && x >= 2 && x <= 4 ? 4 : -1);
        run.Do("wait 0.1");
        // The line clears the one-level web, leaving 9; the two-level web at (4,5) survives.
        Assert.Equal(9, SessionAssistant.main.web_);
        Assert.Null(GameObject.Find("Web_2x4"));
        Assert.NotNull(GameObject.Find("Web_4x5"));
        // Each WebCrush takes a level off: the first leaves the web in place, the second removes
        // it.
        GameObject.Find("Web_4x5").SendMessage("WebCrush");
        Assert.NotNull(GameObject.Find("Web_4x5"));
        GameObject.Find("Web_4x5").SendMessage("WebCrush");
        run.Do("wait 0.1");
        Assert.Equal(8, SessionAssistant.main.web_);
        Assert.Equal("8", GameObject.Find("Canvas/Target/Web").GetComponent<UnityEngine.UI.Text>().text);
        // Web_4x2 is named twice, so it gets a second crush if it is still found after the first;
        // a web that is not found is skipped by ?..
        foreach (var web in new[] { "5x4", "6x4", "2x3", "3x3", "4x3", "5x3", "6x3", "4x2", "4x2" })
            GameObject.Find("Web_" + web)?.SendMessage("WebCrush");
        Assert.Equal(0, SessionAssistant.main.web_);
        // destroyedWeb reaches 12 while the remaining-web count reaches 0, and the win popup
        // follows.
        Assert.Equal(12, SessionAssistant.main.destroyedWeb);
        Assert.True(run.Until(() => BoardTests.Page("WinPopup"), 3));
        run.Dispose();
        var ice = Level(4);
        var frozen = At(4, 2);
        // A line through (3..5, 2) takes the ice off the frozen chip at (4,2) but leaves that same
        // chip in place.
        Paint((x, y) => y == 2 && x >= 3 && x <= 5 ? 4 : -1);
        ice.Do("wait 0.1");
        Assert.Equal(9, SessionAssistant.main.ice_);
        Assert.Same(frozen, At(4, 2));
        ice.Dispose();

        using var blocks = Level(9);
        // The level-2 block at (2,2): one line beside it leaves it, the second breaks it.
        for (int i = 0; i < 2; i++)
        {
            Assert.NotNull(FieldAssistant.main.GetSlot(2, 2).GetBlockByItem());
            Paint((x, y) => y == 3 && x >= 1 && x <= 3 ? 4 : -1);
            Settle(blocks);
        }
        // After two lines the block is gone, and once the board settles a chip fills (2,2).
        Assert.Null(FieldAssistant.main.GetSlot(2, 2).GetBlockByItem());
        Settle(blocks);
        Assert.NotNull(At(2, 2));
    }
}
