// The level map scene's jobs: map progress, the level popup, starting a level with boosters, lives,
// settings, achievements, pages and the back key, and the cheat button.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the level map scene through a GameRun in xunit facts. ToMenu starts the program and can
/// let a test write saved PlayerPrefs, restarting so they are read. It then presses Play and waits
/// for the Menu scene. Each fact sends text commands through run.Do (level, click, key, wait, away,
/// call, show) and checks objects by path through T and Open, along with the singletons' fields and
/// the saved prefs. Lives, Spun30 and Records are saved states that ShopTests also reuses through
/// using static.
/// </summary>
public class MenuTests
{
    /// <summary>Starts the program, lets prepare set saved data (then starts again), and plays into the map.</summary>
    public static GameRun ToMenu(Action<GameRun> prepare = null)
    {
        var run = new GameRun().Start();
        Assert.True(run.Scene("Main"));
        // Written before prepare runs, so it is already saved when the restart below reads the
        // prefs.
        PlayerPrefs.SetInt("begin", 1);
        if (prepare != null)
        {
            // prepare runs while Main is up; only the restart that follows makes the program load
            // what it wrote.
            prepare(run);
            run.Start();
            Assert.True(run.Scene("Main"));
        }
        run.Do("call UIMain.OnClick_PlayGame");
        // This first map load gets a wider wait limit; the short wait after lets the map finish
        // its start-up before a test reads it.
        Assert.True(run.Scene("Menu", 20));
        run.Do("wait 0.1");
        return run;
    }

    /// <summary>
    /// GameObject.Find skips inactive objects, so T throws rather than returning empty text when
    /// the path isn't showing.
    /// </summary>
    public static string T(string path) => GameObject.Find(path).GetComponent<Text>().text;
    /// <summary>
    /// True only while the page is active under UIServer; deeper paths such as LevelPopup/Star1
    /// work the same way.
    /// </summary>
    static bool Open(string page) => GameObject.Find("Canvas/UIServer/" + page) != null;
    const string Popup = "Canvas/UIServer/LevelPopup/";
    /// <summary>
    /// Saved GameAchieve JSON with acvLevel 3, acvSpin 30 and thirteen achievement ids; the tests
    /// read achievement row 1 as 3/ and row 2 as 30/, and claim row 2.
    /// </summary>
    public const string Spun30 = "{\"acvLevel\":3,\"acvSpin\":30,\"acvDestroyedWeb\":0,\"acvDestroyedSpider\":0,\"acvPoint\":0,\"acvStar\":0,\"acvCreatedBook\":0,\"achievements\":[1,2,3,4,5,6,7,8,9,10,11,12,13],\"completes\":[2]}";
    /// <summary>
    /// Saved GameLevel JSON for levels 1 to 3 with 3, 2 and 1 stars; level 4 has no record, so it
    /// reads 0 stars and its popup shows a target instead of a highscore.
    /// </summary>
    public const string Records = "{\"levels\":[{\"lv\":1,\"star\":3,\"highScore\":9000},{\"lv\":2,\"star\":2,\"highScore\":4500},{\"lv\":3,\"star\":1,\"highScore\":300}]}";

    [Fact]
    public void MapShowsSavedStarsAndNextOpensTheFollowingLevel()
    {
        using var run = ToMenu(r => PlayerPrefs.SetString("GameLevel", Records));
        // GetStars reads these records: levels 1 to 3 give 3, 2 and 1, and level 4, which has no
        // record, gives 0.
        Assert.Equal(new[] { 3, 2, 1, 0 }, Enumerable.Range(1, 4).Select(LevelsMap.GetStars));
        Assert.Contains("1*** 2** 3* 4 5#", run.Do("show"));

        // NextLevel from level 3 goes through LoadingScene back to the Menu, reopens the popup for
        // level 4 and moves the map's current level with it.
        run.Do("level 3");
        run.Do("call DataAssistant.NextLevel");
        Assert.True(run.Scene("LoadingScene"));
        Assert.True(run.Scene("Menu"));
        Assert.True(run.Until(() => Open("LevelPopup"), 2));
        Assert.Equal("Level 4", T(Popup + "Title"));
        Assert.Equal(4, LevelsMap._instance.CurrentLevel);

        run.Do("call UIServer.HideAll");
        // A level far past the saved records opens no popup and leaves the level profile at 4.
        run.Do("call LevelsMap.GoToLevel 11");
        run.Do("wait 1.5");
        Assert.False(Open("LevelPopup"));
        Assert.Equal(4, DataAssistant.main.levelProfile.level);
    }

    [Fact]
    public void LevelPopupShowsRecordOrTargetAndNoticesForLockedSlotAndMode()
    {
        using var run = ToMenu(r => PlayerPrefs.SetString("GameLevel", Records));
        // Level 2's record of 4500 and two stars shows as its highscore and as only the first two
        // star images.
        run.Do("level 2");
        Assert.Equal("Level 2", T(Popup + "Title"));
        Assert.Equal("Highscore: 4500", T(Popup + "Score"));
        Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(i => Open("LevelPopup/Star" + i)));

        // Escape closes this popup before the next one is opened.
        run.Do("key Escape");
        run.Do("level 4");
        Assert.Equal("Target: 300", T(Popup + "Score"));
        // A_1 is the button of a locked slot: pressing it only shows a notice and leaves booster 1
        // unpicked.
        run.Do("click A_1");
        Assert.Equal("Booster locked", T("Canvas/Notify/Title"));
        Assert.False(DataAssistant.main.boosters[1]);

        // The notice is dismissed and given time to go before the mode button is pressed.
        run.Do("click Btn_OK");
        run.Do("wait 1.1");
        run.Do("click Btn_Mode");
        Assert.Equal("Ice level", T("Canvas/Notify/Title"));
        Assert.Equal("Clear all the Ices and reach the target score before you run out of move", T("Canvas/Notify/Text"));
        Assert.NotNull(GameObject.Find("Canvas/Notify/Icons"));
    }

    [Fact]
    public void PlayTakesThePickedBoostersMarksTheBoardAndLoadsTheGame()
    {
        using var run = ToMenu(r =>
        {
            // Turns addBooster on in level 2's map file in the run's data folder, before the
            // restart reads it.
            var map = Path.Combine(r.Data, "Resources", "Map", "2.txt");
            File.WriteAllText(map, File.ReadAllText(map).Replace("\"addBooster\":false", "\"addBooster\":true"));
            PlayerPrefs.SetString("GameLevel", Records);
            // Owns 2 of booster 1 and 1 of booster 6, saved so the restart keeps them.
            FieldData.main.AddBooster(new BoosterObj(1, 2));
            FieldData.main.AddBooster(new BoosterObj(6, 1));
            FieldData.main.SaveGameData();
        });
        run.Do("level 2");
        // An owned booster's slot shows its N_ button with the count, and an unowned one shows its
        // A_ button.
        Assert.True(Open("LevelPopup/Slot1/N_1") && Open("LevelPopup/Slot5/A_5"));
        Assert.Equal("2", T(Popup + "Slot1/N_1/Text"));
        // Pressing A_5 with none owned opens the magic combo popup and does not pick booster 5.
        run.Do("click A_5");
        Assert.True(Open("MagicComboPopup"));
        Assert.False(DataAssistant.main.boosters[5]);
        run.Do("click Canvas/UIServer/MagicComboPopup/Btn_Close");
        run.Do("key Escape");
        // Adds one of booster 5 in memory, so slot 5 shows N_5 when the popup is reopened.
        FieldData.main.AddBooster(new BoosterObj(5, 1));
        run.Do("level 2");
        // Two clicks on N_1 pick it and then unpick it.
        run.Do("click N_1");
        run.Do("click N_1");
        Assert.False(DataAssistant.main.boosters[1]);
        // Picking N_1, N_5 and N_6 sets every boosters entry to true and shows the tick.
        foreach (var n in new[] { "N_1", "N_5", "N_6" }) run.Do("click " + n);
        Assert.True(DataAssistant.main.boosters.Values.All(v => v) && Open("LevelPopup/Slot1/N_1/Tick"));

        // Counts the powerups and bats of the stored profile before the picked boosters change the
        // board.
        var loaded = DataAssistant.main.LevelProfileMaps[1];
        int powerups = loaded.powerup.Count(p => p != 0), bats = loaded.bat.Count(b => b);
        run.Do("click Btn_Play");
        Assert.True(run.Scene("Game"));
        var profile = DataAssistant.main.levelProfile;
        // Three boosters add three powerups: a 3, and a 1 directly followed by a 2 in the same
        // row. For example, with width 9 a 1 at index 7 passes because 8 % 9 is 8, while one at
        // index 8 fails because 9 % 9 is 0.
        Assert.Equal(powerups + 3, profile.powerup.Count(p => p != 0));
        Assert.Contains(3, profile.powerup);
        int fire = Array.IndexOf(profile.powerup, 1);
        Assert.True(fire >= 0 && profile.powerup[fire + 1] == 2 && (fire + 1) % profile.width != 0);
        Assert.Equal(bats + 1, profile.bat.Count(b => b));
        // Only booster 1 stays saved, with 1 of its 2 left; the single 5 and 6 are used up.
        var boosters = GameRun.Pref("GameData").ToArray<OnePF.JSON>("boosters");
        Assert.Equal("{\"id\":1,\"number\":1}", Assert.Single(boosters).serialized.Replace(" ", ""));

        run.Do("call UIServer.QuitOnGame_OnClick");
        Assert.True(run.Scene("Menu"));
        // Playing again without picking leaves the board as loaded and keeps the remaining booster
        // 1, so picks don't carry over.
        run.Do("level 2");
        run.Do("click Btn_Play");
        Assert.True(run.Scene("Game"));
        Assert.DoesNotContain(3, DataAssistant.main.levelProfile.powerup);
        Assert.Equal(powerups, DataAssistant.main.levelProfile.powerup.Count(p => p != 0));
        Assert.Equal(1, FieldData.main.getBooster(1));
    }

    /// <summary>The saved state right after the lives fell to n: the refill period starts now.</summary>
    public static void Lives(int n)
    {
        // LifeCounter holds the count; with no time to add and the pause stamp set to now, the
        // next start credits no elapsed time.
        PlayerPrefs.SetInt("LifeCounter", n);
        PlayerPrefs.SetFloat("RunningGameTimeToAdd", 0);
        PlayerPrefs.SetString("TimeSpent_OnApplicationPause", UnbiasedTime.Instance.Now().ToString());
    }

    [Fact]
    public void PlayWithNoLivesOpensMoreLivesInstead()
    {
        using var run = ToMenu(r => Lives(0));
        // With no lives, Play opens MoreLives, and the scene is still Menu after two seconds.
        run.Do("level 1");
        run.Do("click Btn_Play");
        Assert.True(Open("MoreLives"));
        run.Do("wait 2");
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ALifeLostInALevelShowsItsCountdownAndComesBack()
    {
        using var run = ToMenu();
        // MAX shows while the lives are full.
        Assert.Equal("MAX", T("Canvas/Lives/Time"));
        // Runs twice, so a life that was lost and refilled can be lost and refilled again.
        for (int i = 0; i < 2; i++)
        {
            run.Do("level 1");
            run.Do("click Btn_Play");
            Assert.True(run.Scene("Game"));
            // Quitting a started level costs a life: 5 becomes 4, both on screen and in GameData's
            // live.
            run.Do("call UIServer.QuitOnGame_OnClick");
            Assert.True(run.Scene("Menu"));
            run.Do("wait 0.2");
            Assert.Equal("4", T("Canvas/Lives/Count"));
            Assert.Equal(4, GameRun.Pref("GameData").ToInt("live"));
            // The countdown has just started, so it reads 14:5 at first; moving away 16 passes its
            // end and the count returns to 5 and MAX.
            Assert.StartsWith("14:5", T("Canvas/Lives/Time"));
            run.Do("away 16");
            run.Do("wait 1");
            Assert.Equal("5", T("Canvas/Lives/Count"));
            Assert.Equal("MAX", T("Canvas/Lives/Time"));
        }
    }

    [Fact]
    public void SettingsToggleTheirFlagsAndVolumesAndSurviveARestart()
    {
        using var run = ToMenu();
        run.Do("click Btn_Setting");
        Assert.True(Open("Setting"));
        // Each button turns its flag off: sound and music volumes fall to 0, and all three flags
        // are saved as JSON under Setting.
        run.Do("click Btn_Sound");
        run.Do("click Btn_Music");
        run.Do("click Btn_Notification");
        Assert.Equal(0f, AssistantSetting.soundVolume);
        Assert.Equal(0f, AssistantSetting.musicVolume);
        Assert.Equal("{\"sound\":false,\"music\":false,\"notification\":false}", PlayerPrefs.GetString("Setting").Replace(" ", ""));

        // The restart returns to Main, where the saved flags are read back as off.
        run.Start();
        Assert.True(run.Scene("Main"));
        Assert.False(AssistantSetting.main.m_sound || AssistantSetting.main.m_music || AssistantSetting.main.m_notification);
        // Turning sound back on sets its volume to 0.5, not 1.
        run.Do("click Btn_Sound");
        Assert.Equal(0.5f, AssistantSetting.soundVolume);
    }

    [Fact]
    public void AReachedAchievementPaysItsCoinsOnceAndReadsClaimed()
    {
        using var run = ToMenu(r => PlayerPrefs.SetString("GameAchieve", Spun30));
        run.Do("click Btn_Achievement");
        const string row = "Canvas/UIServer/Achievement/Rows/";
        // Row 1 counts acvLevel 3 with a 0.3 fill and has no claim button, so it is not yet
        // reached.
        Assert.Equal("3/", T(row + "1/Amount"));
        Assert.Equal(0.3f, GameObject.Find(row + "1/Status").GetComponent<Image>().fillAmount, 3);
        Assert.False(Open("Achievement/Rows/1/achieve_btn"));
        // Row 2's 30 spins meet its goal, so its button reads Claim.
        Assert.Equal("30/", T(row + "2/Amount"));
        Assert.Equal("Claim", T(row + "2/achieve_btn/Text"));

        // Claiming pays once, for the asserted 280 coins; it drops id 2 from the saved list and
        // leaves a disabled Claimed button with no coin icon.
        run.Do("click " + row + "2/achieve_btn");
        Assert.Equal(280, FieldData.main.coin);
        Assert.DoesNotContain(2, GameRun.Pref("GameAchieve").ToArray<int>("achievements"));
        Assert.Equal("Claimed", T(row + "2/achieve_btn/Text"));
        Assert.False(GameObject.Find(row + "2/achieve_btn").GetComponent<Button>().interactable);
        Assert.False(Open("Achievement/Rows/2/Coin"));
    }

    [Fact]
    public void PagesAndTheBackKeyInTheMap()
    {
        using var run = ToMenu();
        // With nothing open, Escape opens QuitPopup, and a second Escape closes it.
        run.Do("key Escape");
        Assert.True(Open("QuitPopup"));
        run.Do("key Escape");
        Assert.False(Open("QuitPopup"));

        run.Do("level 1");
        // When a popup is open, Escape closes it rather than opening QuitPopup.
        run.Do("key Escape");
        Assert.False(Open("LevelPopup"));
        run.Do("click Btn_Help");
        // Help pages wrap around: Back from page 0 goes to page 5, and Next from page 5 goes to
        // page 0.
        run.Do("click HelpPopup0/Btn_Back");
        Assert.True(Open("HelpPopup5"));
        run.Do("click HelpPopup5/Btn_Next");
        Assert.True(Open("HelpPopup0") && !Open("HelpPopup5"));
        // Escape closes whichever help page is showing, whether it is the first or the last.
        run.Do("key Escape");
        Assert.False(Open("HelpPopup0"));
        run.Do("click Btn_Help");
        run.Do("click HelpPopup0/Btn_Back");
        run.Do("key Escape");
        Assert.False(Open("HelpPopup5"));
        run.Do("click Btn_World");
        Assert.True(Open("WorldSelect"));
        // Opening one page hides the other: MessageBox replaces WorldSelect.
        run.Do("click Btn_Inbox");
        Assert.True(Open("MessageBox") && !Open("WorldSelect"));

        // Two Home presses lead back to Main, which LoadingScene then records as its current
        // scene.
        run.Do("click Btn_Home");
        run.Do("click Btn_Home");
        Assert.True(run.Scene("Main"));
        Assert.Equal("Main", LoadingScene.CURRENT_SCENE);
    }

    [Fact]
    public void APageShownAgainPlaysItsShowClipFromTheStart()
    {
        using var run = ToMenu();
        // transform.Find reaches the panel while it is inactive, which GameObject.Find cannot do.
        var panel = GameObject.Find("Canvas/UIServer").transform.Find("WorldSelect").GetComponent<CPanel>();
        panel.show = "show";
        var clip = panel.GetComponent<Animation>()["show"];
        // Each pass checks that the clip starts near 0 and ends within two seconds, so a second
        // showing replays it from the start instead of staying at its end.
        for (int i = 0; i < 2; i++)
        {
            run.Do("click Btn_World");
            Assert.InRange(clip.time, 0f, 0.1f);
            run.Do("wait 2");
            Assert.True(clip.time >= clip.length);
            run.Do("key Escape");
        }
    }

    [Fact]
    public void TheTitleListsTheAchievementsAndItsQuitPopupEndsTheProgram()
    {
        // Starts without ToMenu so the title's own achievement page is used; the restart loads
        // Spun30.
        using var run = new GameRun().Start();
        Assert.True(run.Scene("Main"));
        PlayerPrefs.SetString("GameAchieve", Spun30);
        run.Start();
        Assert.True(run.Scene("Main"));
        run.Do("click Btn_Achievement");
        // The page builds 13 rows, as many as the saved achievements list holds.
        Assert.Equal(13, GameObject.Find("Canvas/UIServer/Achievement/Rows").transform.childCount);
        run.Do("click Canvas/UIServer/Achievement/Rows/2/achieve_btn");
        Assert.Equal(280, FieldData.main.coin);
        // The first Escape closes the achievement page, the second opens the quit popup, and its
        // Yes asks the engine to quit.
        run.Do("key Escape");
        run.Do("key Escape");
        run.Do("click Btn_Yes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TheCheatSequenceUnlocksLevelsAndAddsCoins()
    {
        using var run = ToMenu();
        // The order matters: two BtnCheat presses, one BtnCheatOther, then BtnCheat again.
        foreach (var b in new[] { "BtnCheat", "BtnCheat", "BtnCheatOther", "BtnCheat" })
            run.Do("click " + b);
        run.Do("wait 0.1");
        // This unlocks 30 levels but leaves the coins at 200.
        Assert.Equal(30, FieldLevel.main.levels.Count);
        Assert.Equal(200, FieldData.main.coin);
        // Two more BtnCheatOther presses add 10000 coins.
        run.Do("click BtnCheatOther");
        run.Do("click BtnCheatOther");
        Assert.Equal(10200, FieldData.main.coin);
        // After the cheat, the map dump shows one star on each of the first levels.
        Assert.Contains("1* 2* 3*", run.Do("show"));
    }
}
