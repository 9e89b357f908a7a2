// The level editor (E1): editing and saving a level through its immediate-mode panel and slot
// clicks, the cell numbering, bottles per column, the exclusive toggle groups and the round trip;
// the saved level in play; the developer board overlay (D1) and the frame-time overlay (X2).
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Level editor tests. The host's "gui" command presses a control of the editor panel, and "tap n"
/// clicks editor cell n, numbered 9 × row + column. A tool is switched on by its button, used by
/// taps, and switched off by the same button.
/// </summary>
public class EditorTests
{
    static GameRun Editor()
    {
        var run = new GameRun().Start(Host.Scenes.EditorScene);
        run.Do("wait 1");
        return run;
    }

    /// <summary>
    /// Any command whose output contains "error" fails the test. A FormatException that only
    /// reaches the engine log does not.
    /// </summary>
    static void Do(GameRun run, params string[] commands)
    {
        foreach (var c in commands) Assert.DoesNotContain("error", run.Do(c));
    }

    static string MapFile(GameRun run, int n) => Path.Combine(run.Data, "Resources", "Map", n + ".txt");

    /// <summary>
    /// The map file holds the level under "Map", which is cast to LevelProfile.
    /// </summary>
    static LevelProfile Saved(GameRun run, int n)
    {
        var json = new OnePF.JSON();
        json.serialized = File.ReadAllText(MapFile(run, n));
        return (LevelProfile)json.ToJSON("Map");
    }

    /// <summary>
    /// Lists the names of the objects under an editor cell, such as "CrystalBomb" under cell "60".
    /// </summary>
    static string[] Pieces(string cell) => GameObject.Find(cell).transform.Cast<Transform>().Select(t => t.name).ToArray();

    [Fact]
    public void EditAndSaveALevelWritesEachPieceAtItsCell()
    {
        using var run = Editor();
        // The chip tool places its default colour at cell 1, and after Blue places a 3 at cell 0.
        // Ice level 1, block level 2 and enemy 1 are saved one higher, as 2, 3 and 2.
        Do(run, "gui Level: 12", "gui Move 25", "gui \"First Star Score:\" 3000", "gui \"Second Star Score:\" 6000",
            "gui \"Third Star Score:\" 9000", "gui \"Chip Count:\" 5", "gui \"Web Target\"",
            "gui Chip", "tap 1", "gui Blue", "tap 0", "gui Chip",
            "gui Web", "tap 40", "gui Web",
            "gui Ice", "gui Ice 1", "tap 41", "gui Ice",
            "gui #26", "gui Block 2", "tap 42", "gui #26",
            "gui Enemy", "gui Enemy 1", "tap 50", "gui Enemy",
            "gui Bottle", "tap 7", "gui Bottle",
            "gui Powerup", "gui Crystal", "tap 60", "gui Powerup",
            "gui Save");

        var p = Saved(run, 12);
        Assert.Equal((12, 12, 9, 9, 5, 25), (p.level, p.levelID, p.width, p.height, p.chipCount, p.moveCount));
        Assert.Equal((3000, 6000, 9000), (p.firstStarScore, p.secondStarScore, p.thirdStarScore));
        Assert.Equal((FieldTarget.Web, GameMode.Move, 1), (p.target, p.gameMode, p.bottleCount));
        Assert.Equal((3, 1), (p.chip[0], p.chip[1]));
        Assert.Equal(1, p.web[40]);
        Assert.Equal(2, p.Ices[41]);
        Assert.Equal(3, p.block[42]);
        Assert.Equal(2, p.enemy[50]);
        Assert.Equal(1, p.bottle[7]);
        Assert.Equal((2, 2), (p.powerup[60], p.chip[60]));
        Assert.Equal(new[] { 81, 81, 81, 81, 81, 81, 81, 81, 81, 9 },
            new[] { p.slot.Length, p.chip.Length, p.web.Length, p.block.Length, p.Ices.Length, p.powerup.Length, p.enemy.Length, p.bat.Length, p.fixedBottle.Length, p.bottle.Length });
        // Nine nonzero values: chips at 0, 1 and 60, plus one each of web, ice, block, enemy,
        // bottle and powerup.
        Assert.Equal(9, p.chip.Concat(p.web).Concat(p.Ices).Concat(p.block).Concat(p.enemy).Concat(p.bottle).Concat(p.powerup).Count(v => v != 0));
        Assert.Equal(new[] { "CrystalBomb" }, Pieces("60"));
        Assert.Contains("42: slot0 Block(block2)", run.Do("show"));
    }

    [Fact]
    public void LoadShowsALevelAndSaveWritesEveryLevelFileBackUnchanged()
    {
        using var run = Editor();
        var files = Directory.GetFiles(Path.Combine(run.Data, "Resources", "Map"));
        // Every shipped level must survive Load then Save unchanged, compared as JSON trees so
        // formatting does not matter.
        foreach (var n in files.Select(f => int.Parse(Path.GetFileNameWithoutExtension(f))))
        {
            var before = File.ReadAllText(MapFile(run, n));
            Do(run, "gui Reset", "gui Level: " + n, "gui Load", "gui Save");
            Assert.True(System.Text.Json.Nodes.JsonNode.DeepEquals(System.Text.Json.Nodes.JsonNode.Parse(before),
                System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(MapFile(run, n)))), "level " + n);
        }
        Do(run, "gui Reset", "gui Level: 9", "gui Load");
        var show = run.Do("show");
        Assert.Contains("0: slot1", show);
        Assert.Contains("31: slot2", show);
        Assert.Contains("56: slot0 Block(block1)", show);
        Assert.Contains("67: slot0 FireBomb(fire2)", show);
        // Loading another level takes the earlier level's pieces off the board.
        Do(run, "gui Level: 2", "gui Load");
        Assert.DoesNotContain("Block", run.Do("show"));
    }

    [Fact]
    public void ResetAndClearEmptyTheBoardAndABadFieldWritesNothing()
    {
        using var run = Editor();
        Do(run, "gui Level: 20", "gui Web", "tap 10", "tap 11", "gui Web", "gui Bat", "tap 12", "gui Bat",
            "gui Clear", "tap 11", "gui Clear", "gui Save");
        var p = Saved(run, 20);
        // Clear at cell 11 removes its web, both in the saved file and on the board. Cells 10 and
        // 12 keep theirs.
        Assert.Equal((1, 0, true), (p.web[10], p.web[11], p.bat[12]));
        Assert.Empty(Pieces("11"));

        Do(run, "gui Reset", "gui Save");
        p = Saved(run, 20);
        Assert.True(p.web.All(v => v == 0) && p.bat.All(v => !v));
        Assert.Empty(Pieces("10").Concat(Pieces("12")));

        // A non-numeric field: Save throws in OnGUI, the engine logs it and no file is written.
        Do(run, "gui Level: 21", "gui \"First Star Score:\" abc", "gui Save");
        Assert.Contains(Engine.Log, l => l.Contains("FormatException"));
        Assert.False(File.Exists(MapFile(run, 21)));
        // A non-numeric level for a tool stops a click before anything is placed.
        Do(run, "gui Ice", "gui Ice x", "tap 5");
        Assert.Empty(Pieces("5"));
    }

    [Fact]
    public void CellsAreNumberedNineTimesRowPlusColumnAndBottlesAreKeptPerColumn()
    {
        using var run = Editor();
        var origin = GameObject.Find("0").transform.position;
        // Cell 22 is row 2, column 4. Cells are 0.8 apart, to the right and downward from cell 0.
        Assert.Equal(origin + new Vector3(0.8f * 4, -0.8f * 2, 0), GameObject.Find("22").transform.position);
        // Cells 3 and 21 are both column 3 and cell 5 is column 5. The column keeps the number of
        // its latest bottle: 3 → 2 and 5 → 3, with a count of 3.
        Do(run, "gui Level: 30", "gui Bottle", "tap 3", "tap 21", "tap 5", "gui Save");
        var p = Saved(run, 30);
        Assert.Equal((2, 3, 3), (p.bottle[3], p.bottle[5], p.bottleCount));
        Assert.Equal(new[] { "Bottle" }, Pieces("21"));

        // Clearing any cell of a column drops its bottle and restarts the numbering.
        Do(run, "gui Bottle", "gui Clear", "tap 75", "gui Clear", "gui Bottle", "tap 4", "gui Save");
        p = Saved(run, 30);
        Assert.Equal((0, 1, 3, 1), (p.bottle[3], p.bottle[4], p.bottle[5], p.bottleCount));
    }

    [Fact]
    public void EachToggleGroupKeepsExactlyTheLastChoice()
    {
        using var run = Editor();
        string On(string label) => GUIRecorder.Controls.First(c => c.Label == label).Value;
        Do(run, "gui Block");
        // The Block tool opens with the unnamed middle choice on. Normal is then saved as 0 and
        // Through as 2.
        Assert.Equal(("off", "on", "off"), (On("Normal"), GUIRecorder.Controls[1].Value, On("Through")));
        Do(run, "tap 1", "gui Through", "tap 2", "gui Normal", "tap 3");
        Do(run, "gui \"Ice Target\"", "gui \"Mission Target\"", "gui Timer", "gui Timer 90", "gui Chip", "gui Purple", "gui Yellow", "tap 4");
        // Only the last target, mode and colour picked stay on in each group, and they are what
        // gets saved.
        Assert.Equal(new[] { "off", "off", "off", "off", "on" },
            new[] { "Score Target", "Web Target", "Ice Target", "Enemy Target", "Mission Target" }.Select(On));
        Assert.Equal(new[] { "Yellow" }, new[] { "Red", "Green", "Blue", "Yellow", "Purple", "Gray" }.Where(c => On(c) == "on"));
        Do(run, "gui Level: 31", "gui Save");
        var p = Saved(run, 31);
        Assert.Equal(new[] { 0, 1, 2, 0 }, p.slot.Take(4));
        Assert.Equal((4, FieldTarget.Mission, GameMode.Timer, 90), (p.chip[4], p.target, p.gameMode, p.duraction));
    }

    static string[] PlayLevelOne(GameRun run)
    {
        Assert.True(run.Scene("Main"));
        run.Do("click Btn_Play");
        Assert.True(run.Scene("Game"));
        // Waits until the board dump exists, then plays 2 seconds so the board has settled before
        // it is read.
        Assert.True(run.Until(() => Host.Commands.Board().Contains("board:")));
        run.Do("wait 2");
        return Host.Commands.Board().Split('\n').Skip(1).Select(l => l.TrimEnd()).ToArray();
    }

    [Fact]
    public void TheGamePlaysTheSavedLevelAfterARestart()
    {
        using var run = Editor();
        // Cell 0 is the top-left and cell 8 the top-right, cell 40 is row 4, column 4, and cell 80
        // the bottom-right. The asserts below read those positions from the played board.
        Do(run, "gui Load", "gui #26", "tap 0", "gui #26", "gui Chip", "tap 1", "gui Chip", "gui Web", "tap 40", "gui Web",
            "gui Enemy", "gui Enemy 1", "tap 80", "gui Enemy", "gui Through", "tap 8", "gui Save");

        run.Start();
        var board = PlayLevelOne(run);
        Assert.StartsWith("#", board[0]);
        Assert.EndsWith("|", board[0]);
        Assert.Equal("0", board[0].Split(' ', System.StringSplitOptions.RemoveEmptyEntries)[1]);
        Assert.Equal("w", board[4].Split(' ', System.StringSplitOptions.RemoveEmptyEntries)[4].Substring(1));
        Assert.EndsWith("G", board[8]);
    }

    [Fact]
    public void DeveloperOverlayTurnsTheClickedChipIntoThePieceWithoutStock()
    {
        // The overlay is a static host setting. The finally block turns it off so later tests
        // start without it.
        Host.Scenes.DeveloperOverlay = true;
        try
        {
            using var run = new GameRun().Start();
            PlayLevelOne(run);
            var data = PlayerPrefs.GetString("GameData");
            int id = FieldAssistant.main.GetSlot(2, 3).GetChip().id;
            // The clicked chip becomes a FireBomb but keeps its colour id. The game canvas is
            // hidden while editing.
            Do(run, "gui Initialize", "gui \"Edit Booster\"", "gui \"Fire Ball\"", "tap Slot_2x3");
            Assert.Null(GameObject.Find("Canvas"));
            var fire = FieldAssistant.main.GetSlot(2, 3).GetChip();
            Assert.Equal(("FireBomb", id), (fire.chipType, fire.id));

            Do(run, "gui \"Edit Enemy\"", "gui Frog", "tap Slot_4x5");
            Assert.NotNull(FieldAssistant.main.GetSlot(4, 5).GetChip().GetComponent<Frog>());
            // GameData is unchanged, so no booster stock was used for these pieces.
            Assert.Equal(data, PlayerPrefs.GetString("GameData"));

            Do(run, "gui None", "gui \"Exit  Edit\"");
            Assert.False(ControlAssistant.main.useBooster);
            Assert.NotNull(GameObject.Find("Canvas"));
        }
        finally { Host.Scenes.DeveloperOverlay = false; }
    }

    [Fact]
    public void DeveloperWandTakesAPressWhileItClears()
    {
        Host.Scenes.DeveloperOverlay = true;
        try
        {
            using var run = new GameRun().Start();
            PlayLevelOne(run);
            var chain = Enumerable.Range(0, 8).Select(x => FieldAssistant.main.GetSlot(x, 0).GetChip()).ToList();
            Do(run, "gui Initialize", "gui \"Edit Booster\"", "gui \"Magic Wand\"",
                "drag " + string.Join(" ", Enumerable.Range(0, 8).Select(x => "Slot_" + x + "x0")), "tap Slot_0x5");
            Assert.DoesNotContain(Engine.Log, l => l.Contains("KeyNotFoundException"));
            Assert.Equal(Color.red, GameObject.Find("Slot_0x5").GetComponent<SpriteRenderer>().color);
            run.Do("wait 1");
            Assert.All(chain, c => Assert.True(!c || c.destroing));
        }
        finally { Host.Scenes.DeveloperOverlay = false; }
    }

    [Fact]
    public void FrameTimeOverlayShowsTheFrameTimeAndRate()
    {
        using var run = new GameRun().Start();
        PlayLevelOne(run);
        // 60 frames a second is 1000 / 60 = 16.7 ms per frame, which is the label the overlay must
        // show.
        Assert.Contains("#0 Label 16.7 ms (60 fps)", run.Do("gui"));
    }
}
