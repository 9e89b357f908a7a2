// Facebook connect and invites, the leaderboard on the game server, sharing, and the cross-promotion
// and sale feed (a local file the feed URL is pointed at).
using System;
using System.IO;
using System.Threading;
using System.Linq;
using Facebook.Unity;
using GameSparks.Api;
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test builds a fresh run through Title or Menu, sets FB.LoginAnswer before each login
/// attempt, then checks coins, PlayerPrefs keys, GameSparksServer.Ranking, FB.Requests, FB.Shares
/// and which UI objects are active.
/// </summary>
public class SocialTests
{
    /// <summary>
    /// Three friends with ids 1001 to 1003. Title writes them to FB.FriendsFile, so the Friends
    /// page is expected to hold exactly three rows, each named by its id, which is what the invite
    /// tests click.
    /// </summary>
    const string Friends = "{\"data\":[" +
        "{\"id\":\"1001\",\"name\":\"Ann\",\"picture\":{\"data\":{\"url\":\"none.png\"}}}," +
        "{\"id\":\"1002\",\"name\":\"Bob\",\"picture\":{\"data\":{\"url\":\"none.png\"}}}," +
        "{\"id\":\"1003\",\"name\":\"Cy\",\"picture\":{\"data\":{\"url\":\"none.png\"}}}]}";

    static string Feed(string pushLink) =>
        "<moregames><sale><status>1</status><link>market://details?id=com.example.match3</link><proportion>30</proportion></sale>" +
        "<app><link>market://other</link><icon>none.png</icon></app><app><link>market://com.example.match3</link><icon>none.png</icon></app>" +
        "<pushgame><status>1</status><name>Other Puzzle</name><icon>none.png</icon><link>" + pushLink + "</link></pushgame></moregames>";

    // A run on the title with the given prefs saved before the launch, Facebook answering `login`.
    static GameRun Title(string login = "success", string feed = null, params (string key, int value)[] prefs)
    {
        // Reset first so a run never starts with an earlier test's login or posted scores; the
        // failed-login test asserts an empty ranking.
        FB.Reset();
        GameSparksServer.Reset();
        // Every login attempt gets this answer until a test changes it; user 777, named Me, is the
        // own player in all leaderboard checks.
        FB.LoginAnswer = login;
        FB.LoginUserId = "777";
        FB.LoginUserName = "Me";
        var run = new GameRun();
        // Both files live under run.Root, so each run reads its own friends list and feed.
        FB.FriendsFile = Path.Combine(run.Root, "friends.json");
        File.WriteAllText(FB.FriendsFile, Friends);
        Host.Scenes.Feed = Path.Combine(run.Root, "feed.xml");
        // Without a feed the file is never written, so the fetch fails and the game logs "don't
        // load!", which Menu waits for.
        if (feed != null) File.WriteAllText(Host.Scenes.Feed, feed);
        // The first start reaches Main; the prefs are written after it and the second start
        // relaunches, so the game reads them at launch.
        run.Start();
        Assert.True(run.Scene("Main"));
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        // High scores 4200 and 1300 sum to 5500, the score the connect test expects posted and the
        // leaderboard shows as 5,500 for Me.
        PlayerPrefs.SetString("GameLevel", "{\"levels\":[{\"lv\":1,\"star\":3,\"highScore\":4200},{\"lv\":2,\"star\":1,\"highScore\":1300}]}");
        run.Start();
        Assert.True(run.Scene("Main"));
        return run;
    }

    static GameRun Menu(string feed = null, params (string key, int value)[] prefs)
    {
        // begin=1 is always added on top of the caller's prefs.
        var run = Title("success", feed, prefs.Append(("begin", 1)).ToArray());
        // The fetch must be finished before leaving the title: with a feed, until SaleState is
        // set; without one, until the failure line is logged.
        if (feed != null) Fetched(run, () => CC_Interface.Current.SaleState);
        else Fetched(run, () => Engine.Log.Contains("don't load!"));
        run.Do("call UIMain.OnClick_PlayGame");
        Assert.True(run.Scene("Menu"));
        return run;
    }

    // The feed is read on another thread: frames run until it is in, in real time too.
    static void Fetched(GameRun run, Func<bool> done) => Assert.True(run.Until(() => { Thread.Sleep(2); return done(); }, 60));

    /// <summary>
    /// GameObject.Find only returns active objects, so this tells whether a page or popup is
    /// currently shown.
    /// </summary>
    static bool Open(string page) => GameObject.Find(page) != null;

    [Fact]
    public void ConnectOnTheTitleAddsTheBonusOnceAndPostsTheSumOfHighScoresAndALogoutSignsOut()
    {
        using var run = Title("cancel");
        run.Do("click Btn_FB");
        FB.LoginAnswer = "success";
        run.Do("click Btn_FB");
        // The cancelled first click added nothing; after the successful one, coins go from 200 to
        // 300.
        Assert.True(run.Until(() => FieldData.main.coin == 300));
        // A further second of frames still leaves 300, so the bonus is granted only once.
        run.Do("wait 1");
        Assert.Equal(300, FieldData.main.coin);
        Assert.Equal(0, PlayerPrefs.GetInt("FBlogout", 1));
        Assert.Equal(1, PlayerPrefs.GetInt("flagFB"));
        Assert.False(GameObject.Find("Btn_FB"));
        // Exactly one score is posted for user 777: 4200 + 1300 = 5500.
        var score = Assert.Single(GameSparksServer.Ranking());
        Assert.Equal(("777", 5500L), (score.Player.FacebookId, score.Value));
        Assert.Equal(3, FB_Preference.Friends.Count);

        // After logout the leaderboard shows its Login page, not the Pane of ranks.
        run.Do("call FB_Controller.Logout");
        run.Do("call UIMain.OnClick_Leaderboard");
        Assert.True(Open("Login"));
        Assert.False(Open("Pane"));
    }

    [Fact]
    public void ALoginErrorShowsTheFailedPopupAndACancelChangesNothing()
    {
        using var run = Title("cancel");
        run.Do("click Btn_FB");
        // A cancel shows no popup and does not write FBlogout at all.
        run.Do("wait 2");
        Assert.False(Open("FBFailedPopup"));
        Assert.False(PlayerPrefs.HasKey("FBlogout"));

        // An error shows FBFailedPopup and leaves failedFB and flagFB at 0, the coins at 200,
        // Btn_FB visible and nothing posted.
        FB.LoginAnswer = "error";
        run.Do("click Btn_FB");
        Assert.True(Open("FBFailedPopup"));
        Assert.Equal(0, PlayerPrefs.GetInt("failedFB"));
        Assert.Equal(0, PlayerPrefs.GetInt("flagFB"));
        run.Do("wait 2");
        Assert.Equal(200, FieldData.main.coin);
        Assert.True(GameObject.Find("Btn_FB"));
        Assert.Empty(GameSparksServer.Ranking());
    }

    [Fact]
    public void LeaderboardAsksForLoginThenListsTheRanksAndTheOwnRow()
    {
        using var run = Title();
        // Three other players post directly through the FB and GameSparks request API, each with
        // its own login, so the board holds 9000, 7000 and 6000 before the game asks for it.
        foreach (var (id, name, points) in new[] { ("2001", "Alexandrina Featherstone", 9000L), ("2002", "Bo", 7000L), ("2003", "Cy", 6000L) })
        {
            // Reset between players so each login and request carries the new id.
            FB.Reset();
            FB.LoginUserId = id;
            FB.LoginUserName = name;
            FB.Init();
            FB.LogInWithReadPermissions(new[] { "user_friends" });
            new FacebookConnectRequest().SetAccessToken(AccessToken.CurrentAccessToken.TokenString).Send(null);
            new LogEventRequest().SetEventKey("SUBMIT_SCORE").SetEventAttribute("SCORE", points).Send(null);
        }
        // Back to user 777 with no login, so the leaderboard must first show Login.
        FB.Reset();
        FB.LoginUserId = "777";
        FB.LoginUserName = "Me";
        run.Do("call UIMain.OnClick_Leaderboard");
        Assert.True(Open("Login"));
        Assert.False(Open("Pane"));

        // Logging in from the leaderboard also posts Me's 5500, giving four rows once Loading is
        // gone.
        run.Do("click Btn_LBLogin");
        var rows = GameObject.Find("Canvas/UIServer").transform.Find("Leaderboard/Pane/Rows");
        Assert.True(run.Until(() => rows.childCount == 4 && !GameObject.Find("Loading")));
        Assert.Equal(new[] { "Alexandrina Featherstone", "Bo", "Cy", "Me" }, Enumerable.Range(0, 4).Select(i => rows.GetChild(i).name));
        string T(Transform t, string path) => t.Find(path).GetComponent<Text>().text;
        var first = rows.GetChild(0);
        // The long name is cut to "Alexandrina .." and 9000 gets a group separator; rank 1 shows
        // its number under Order with OrderNormal hidden, rank 4 the reverse.
        Assert.Equal(("Alexandrina ..", "9,000", "1"), (T(first, "Name/Text"), T(first, "Text"), T(first, "Order/Text")));
        Assert.False(first.Find("OrderNormal").gameObject.activeSelf);
        var last = rows.GetChild(3);
        Assert.Equal(("4", "5,500"), (T(last, "OrderNormal/Text"), T(last, "Text")));
        Assert.False(last.Find("Order").gameObject.activeSelf);
        var me = GameObject.Find("MyRank").transform;
        Assert.Equal(("Me", "4"), (T(me, "Name"), T(me, "Order")));
    }

    [Fact]
    public void RunsWithOtherFacebookUsersBuildOneLeaderboard()
    {
        using var run = Title();
        // Me connects first and posts 5500.
        run.Do("click Btn_FB");
        // Two later relaunches log in as other users whose only level has a high score of 9000 and
        // 3000.
        foreach (var (id, name, high) in new[] { ("2001", "Ann", 9000), ("2002", "Bo", 3000) })
        {
            // A new run: the stand-ins start afresh, the save folder stays.
            FB.Reset();
            GameSparksServer.Reset();
            (FB.LoginUserId, FB.LoginUserName) = (id, name);
            PlayerPrefs.SetString("GameLevel", "{\"levels\":[{\"lv\":1,\"star\":3,\"highScore\":" + high + "}]}");
            run.Start();
            // Waits until the relaunched game has connected as this user before starting the next
            // one.
            Assert.True(run.Until(() => GameSparksServer.CurrentPlayer?.FacebookId == id));
        }
        run.Do("click Btn_Leaderboard");
        var rows = GameObject.Find("Canvas/UIServer").transform.Find("Leaderboard/Pane/Rows");
        Assert.True(run.Until(() => rows.childCount == 3));
        // Rows are ordered by score: Ann 9000, Me 5500, Bo 3000.
        Assert.Equal(new[] { "Ann", "Me", "Bo" }, Enumerable.Range(0, 3).Select(i => rows.GetChild(i).name));
        Assert.Equal(new[] { "1", "2", "3" }, Enumerable.Range(0, 3).Select(i => rows.GetChild(i).Find("Order/Text").GetComponent<Text>().text));
        // MyRank follows the last user logged in, Bo, so it reads 3.
        Assert.Equal("3", GameObject.Find("MyRank/Order").GetComponent<Text>().text);
    }

    // Opens the Friends page and waits for its three rows.
    static Transform InviteList(GameRun run)
    {
        run.Do("click Btn_Invite");
        var list = GameObject.Find("Canvas/UIServer").transform.Find("Friends/List");
        Assert.True(run.Until(() => Open("Friends") && list.childCount == 3));
        return list;
    }

    [Fact]
    public void InviteSendsToThePickedFriendsOrTellsThatNoneIsPicked()
    {
        using var run = Menu();
        var list = InviteList(run);
        // Every friend starts selected.
        Assert.All(Enumerable.Range(0, 3), i => Assert.True(list.GetChild(i).GetComponent<Toggle>().isOn));

        // Clicking a row by its id toggles it off.
        run.Do("click 1002");
        Assert.False(list.Find("1002").GetComponent<Toggle>().isOn);
        run.Do("click Btn_Send");
        var request = Assert.Single(FB.Requests);
        Assert.Equal(new[] { "1001", "1003" }, request.To);

        // With all three now off, Send adds no request and shows the notice instead.
        run.Do("click 1001");
        run.Do("click 1003");
        run.Do("click Btn_Send");
        Assert.Single(FB.Requests);
        Assert.Equal("You don't select any friends!", GameObject.Find("Notify/Text").GetComponent<Text>().text);
    }

    [Fact]
    public void AReopenedFriendsPageListsAndInvitesEachFriendOnceAndSelectAllSetsEveryRow()
    {
        using var run = Menu();
        var list = InviteList(run);
        // Escape closes the page; reopening must not add the three rows a second time.
        run.Do("key Escape");
        InviteList(run);
        run.Do("click Btn_Send");
        Assert.Equal(3, list.childCount);
        Assert.Equal(new[] { "1001", "1002", "1003" }, Assert.Single(FB.Requests).To);
        // SelectAll with every row on turns them all off; later, with only 1002 on, it turns them
        // all on.
        run.Do("click SelectAll");
        Assert.All(list.GetComponentsInChildren<Toggle>(), t => Assert.False(t.isOn));
        run.Do("click 1002");
        run.Do("click Btn_Send");
        run.Do("click SelectAll");
        Assert.All(list.GetComponentsInChildren<Toggle>(), t => Assert.True(t.isOn));
        run.Do("click Btn_Send");
        // Requests are in send order: first to all three, then 1002 alone, then all three again.
        Assert.Equal(new[] { "1002" }, FB.Requests[1].To);
        Assert.Equal(new[] { "1001", "1002", "1003" }, FB.Requests[2].To);
    }

    [Fact]
    public void ShareBeforeLoginLogsInFirstThenSharesOnceAlsoAfterACancelledLogin()
    {
        using var run = Menu();
        // The first share meets a cancelled login and must not share; the next two calls, with
        // login succeeding, together lead to a single share.
        FB.LoginAnswer = "cancel";
        run.Do("call FB_Controller.shareGame");
        run.Do("wait 1");
        FB.LoginAnswer = "success";
        run.Do("call FB_Controller.shareGame");
        run.Do("call FB_Controller.shareGame");
        Assert.True(run.Until(() => FB.Shares.Count > 0));
        run.Do("wait 1");
        Assert.True(FB.IsLoggedIn);
        Assert.Single(FB.Shares);
        // shared is set and coins read 220 after that one share.
        Assert.Equal(1, PlayerPrefs.GetInt("shared"));
        Assert.Equal(220, FieldData.main.coin);
    }

    [Fact]
    public void TheFeedSetsTheSaleAndThePushOpensOnTheLaunchTheCounterPicks()
    {
        // countpush starts at 4; this launch raises it to 5 without opening the push popup.
        using var run = Menu(Feed("market://other"), ("countpush", 4));
        Assert.True(CC_Interface.Current.SaleState);
        Assert.Equal(30, CC_Interface.Current.propo_sale);
        Assert.Equal(new[] { "market://other" }, CC_Interface.Current.linkApp);
        Fetched(run, () => PlayerPrefs.GetInt("countpush") == 5);
        Assert.False(Open("PushGamePopup"));

        // Loading Menu again with the counter at 5 opens the push popup, named from the feed.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
        Fetched(run, () => Open("PushGamePopup") && GameObject.Find("GameName").GetComponent<Text>().text == "Other Puzzle");
        // Download sets push to 1, raises the coins to 280, opens the push link and closes the
        // popup.
        run.Do("click Btn_Download");
        Assert.Equal(1, PlayerPrefs.GetInt("push"));
        Assert.Equal(280, FieldData.main.coin);
        Assert.Contains("OpenURL: market://other", Engine.Log);
        Assert.False(Open("PushGamePopup"));
    }

    [Fact]
    public void NothingOpensWhenTheFeedIsUnreachableOrPromotesThisGame()
    {
        // With no feed file the fetch fails twice, each time logging "don't load!": no sale, no
        // popup, countpush stays 5 and nothing throws.
        using (var run = Menu(null, ("countpush", 5)))
        {
            Fetched(run, () => Engine.Log.Count(l => l == "don't load!") == 2);
            run.Do("wait 1");
            Assert.False(Open("PushGamePopup"));
            Assert.False(CC_Interface.Current.SaleState);
            Assert.Equal(5, PlayerPrefs.GetInt("countpush"));
            Assert.DoesNotContain(Engine.Log, l => l.Contains("Exception"));
        }
        // A push link equal to the sale link, with push already 1: push is reset to 0 and no popup
        // opens.
        using (var run = Menu(Feed("market://details?id=com.example.match3"), ("countpush", 5), ("push", 1)))
        {
            Fetched(run, () => PlayerPrefs.GetInt("push") == 0);
            run.Do("wait 1");
            Assert.False(Open("PushGamePopup"));
        }
    }
}
