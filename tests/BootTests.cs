// The boot jobs: first launch, saved data across a restart, the loading screen, Play on the title
// and the life timer across an absence.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Start-up tests: the first-launch save, data kept across a restart of the same run, the loading
/// screen, the title's Play, and lives regaining over time away.
/// </summary>
public class BootTests
{
    [Fact]
    public void FirstLaunchSavesTheDefaultsAndLoadsEveryLevelFile()
    {
        using var run = new GameRun().Start();
        Assert.True(run.Scene("Main"));
        Assert.True(run.Until(() => DataAssistant.main.isLoadDataDone));

        // The expected defaults come from a fresh save. The username is "User" followed by the
        // saved id.
        var data = GameRun.Pref("GameData");
        Assert.Equal(200, data.ToInt("coin"));
        Assert.Equal(1, data.ToInt("spin"));
        Assert.Equal(5, data.ToInt("live"));
        Assert.Empty(data.ToArray<OnePF.JSON>("boosters"));
        Assert.Equal(9, data.ToArray<OnePF.JSON>("rewards").Length);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 15, 26 }, data.ToArray<int>("tutorials"));
        Assert.Equal("User" + data.ToString("id"), data.ToString("username"));
        Assert.Empty(GameRun.Pref("GameLevel").ToArray<OnePF.JSON>("levels"));
        Assert.Equal(Enumerable.Range(1, 13), GameRun.Pref("GameAchieve").ToArray<int>("achievements"));
        Assert.True(PlayerPrefs.HasKey("Setting"));
        // One map profile per file in Resources/Map, with the first one being level 1.
        var files = Directory.GetFiles(Path.Combine(run.Data, "Resources", "Map"));
        Assert.Equal(files.Length, DataAssistant.main.LevelProfileMaps.Count);
        Assert.Equal(1, DataAssistant.main.LevelProfileMaps[0].level);
    }

    [Fact]
    public void CoinsAddedSurviveARestart()
    {
        using var run = new GameRun().Start();
        Assert.True(run.Scene("Main"));
        // Start again on the same run keeps PlayerPrefs, so 200 + 55 must read 255 after the
        // restart.
        FieldData.main.AddCoin(55);

        run.Start();
        Assert.True(run.Scene("Main"));
        Assert.Equal(255, FieldData.main.coin);
    }

    [Fact]
    public void LoadingScreenFillsInHundredTicksThenOpensTheNamedScene()
    {
        using var run = new GameRun().Start();
        // The bar is looked up on the very first scene, before Main opens.
        var bar = GameObject.Find("Loading").GetComponent<Image>();
        Assert.True(run.Until(() => bar.fillAmount > 0.5f));
        Assert.Equal("LoadingScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Contains("Loading: bar", run.Do("show"));
        Assert.True(run.Scene("Main", 3));
        Assert.Contains("scene: Main", run.Do("show"));
    }

    [Fact]
    public void PlayOnTheTitleOpensLevelOneOnAFirstInstallAndTheMapAfterwards()
    {
        using var run = new GameRun().Start();
        Assert.True(run.Scene("Main"));
        run.Do("call UIMain.OnClick_PlayGame");
        Assert.True(run.Scene("Game"));
        Assert.Equal(1, DataAssistant.main.levelProfile.level);

        // This is the pref that entering a level sets, as
        // EnteringALevelShowsItsMovesTargetAndBackground asserts. With it set, Play goes through
        // the loading scene to the map.
        PlayerPrefs.SetInt("begin", 1);
        run.Start();
        Assert.True(run.Scene("Main"));
        run.Do("call UIMain.OnClick_PlayGame");
        Assert.True(run.Scene("LoadingScene"));
        Assert.True(run.Scene("Menu"));
    }

    [Fact]
    public void LivesComeBackOverAnAbsence()
    {
        using var run = new GameRun().Start();
        Assert.True(run.Scene("Main"));
        // Three lives taken from 5 leave 2, which must still read 2 after a restart.
        for (int i = 0; i < 3; i++) FieldData.main.SubtractLive();
        run.Start();
        Assert.True(run.Scene("Main"));
        Assert.Equal(2, LivesUtil.LifeCounter);

        // One life comes back, and the timer for the next one restarts between 595 and 600.
        run.Do("away 20");
        Assert.Equal(3, LivesUtil.LifeCounter);
        Assert.InRange(LivesUtil.main.TimeLeft, 595, 600);
        run.Do("away 60");
        Assert.Equal(5, LivesUtil.LifeCounter);

        for (int i = 0; i < 5; i++) FieldData.main.SubtractLive();
        run.Start();
        Assert.True(run.Scene("Main"));
        // Even after a long absence with no lives, the count returns to 5 and no higher.
        run.Do("away 1441");
        Assert.Equal(5, LivesUtil.LifeCounter);
    }

    [Fact]
    public void ALevelFileWithANonNumericNameStopsTheLoad()
    {
        // The run is created without starting, so the extra map file is in place before boot.
        using var run = new GameRun();
        File.WriteAllText(Path.Combine(run.Data, "Resources", "Map", "extra.txt"), "{}");
        run.Start();
        Assert.True(run.Scene("Main"));
        run.Until(() => false, 2);
        // After 2 seconds the data load has still not finished, and the log shows a
        // FormatException.
        Assert.False(DataAssistant.main.isLoadDataDone);
        Assert.Contains(Engine.Log, l => l.Contains("FormatException"));
    }
}
