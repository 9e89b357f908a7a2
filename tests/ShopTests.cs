// The map's gift, wheel and shop jobs: the daily gift, the lucky wheel, free coins, buying with coins,
// coin packs and ad removal through the store, and the video rewards.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MenuTests;

/// <summary>
/// Covers the map's gift, wheel, free coin, shop, store and video paths, reusing ToMenu, T, Lives
/// and Spun30 from MenuTests. Tests press buttons through run.Do, move time with away and wait,
/// then compare FieldData's coins and boosters, the singletons' can flags and the saved prefs.
/// Store purchases succeed only while Billing.ApprovedByTest is true, and each video's outcome
/// comes from VideoAds.Result. Tests that change either value set it back in a finally block, so
/// later tests see the defaults.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// Rooted at Canvas, unlike Open in MenuTests, so paths under UIServer must name it.
    /// </summary>
    static bool Open(string path) => GameObject.Find("Canvas/" + path) != null;
    /// <summary>
    /// Sums number over every saved booster entry, so a prize of any booster would show as a rise.
    /// </summary>
    static int Owned() => FieldData.main.boosters.Sum(b => b.number);

    [Fact]
    public void TheDailyGiftGivesOnePrizeThenWaitsADay()
    {
        using var run = ToMenu();
        run.Do("click Btn_DailyGift");
        // Coins and boosters are read after the gift page opens and before the draw.
        int coin = FieldData.main.coin, owned = Owned();
        UnityEngine.Random.InitState(10); // a seed whose prize is the ninth card, the 1000 coins
        run.Do("click Btn_PlayGift");
        // canGift turns to no once the draw has finished.
        Assert.True(run.Until(() => DailyGift.main.canGift == "no", 5));
        run.Do("wait 0.2");
        // Only the coin prize is added; the booster total stays the same.
        Assert.Equal((coin + DailyGiftUtil.AMOUNT_COIN3, owned), (FieldData.main.coin, Owned()));
        // The next gift is 23:59 away, and no is saved under canGift.
        Assert.StartsWith("23:59:", T("Canvas/UIServer/DailyGift/GiftTime/Text"));
        Assert.Equal("no", PlayerPrefs.GetString("canGift"));

        (coin, owned) = (FieldData.main.coin, Owned());
        // A second play during the wait pays nothing.
        run.Do("click Btn_PlayGift");
        run.Do("wait 4");
        Assert.Equal((coin, owned), (FieldData.main.coin, Owned()));

        // Moving 600 away keeps the wait; a further 1441 passes the day and canGift becomes yes
        // again.
        run.Do("away 600");
        Assert.Equal("no", DailyGift.main.canGift);
        run.Do("away 1441");
        Assert.Equal("yes", DailyGift.main.canGift);
        run.Do("call UIServer.HideAll");
        // Reopening the page shows the play button once more.
        run.Do("click Btn_DailyGift");
        Assert.True(Open("UIServer/DailyGift/Btn_PlayGift"));
    }

    [Fact]
    public void AFreeSpinStopsOnASlotPaysOnGetAndLeavesTheVideoButton()
    {
        using var run = ToMenu();
        run.Do("click Btn_LuckyWheel");
        // A fresh start offers a free spin.
        Assert.True(Open("UIServer/LuckyWheel/Btn_Spin"));
        int coin = FieldData.main.coin;
        run.Do("click Btn_Spin");
        // The wheel ends in either a coin reward or a notice, and the spin is counted in
        // GameAchieve both ways.
        Assert.True(run.Until(() => Open("UIServer/RewardLucky") || Open("Notify"), 40));
        Assert.Equal(1, GameRun.Pref("GameAchieve").ToInt("acvSpin"));
        // A coin slot's amount is one of the listed values, and it is paid only when Get is
        // pressed; the wheel page is then reopened for the checks below.
        if (Open("UIServer/RewardLucky"))
        {
            var won = int.Parse(T("Canvas/UIServer/RewardLucky/Coins").TrimStart('+'));
            Assert.Contains(won, new[] { 5, 10, 15, 20, 25, 30, 50 });
            Assert.Equal(coin, FieldData.main.coin);
            run.Do("click Btn_Get");
            Assert.Equal(coin + won, FieldData.main.coin);
            run.Do("click Btn_LuckyWheel");
        }
        // After the free spin, Btn_Spin is gone and the video spin button is active.
        Assert.False(Open("UIServer/LuckyWheel/Btn_Spin"));
        Assert.True(GameObject.Find("Canvas/UIServer/LuckyWheel/Btn_WatchSpin").GetComponent<Button>().interactable);
    }

    [Fact]
    public void AVideoSpinStartsTheWheelAndItsCooldownWhichADayChangeEnds()
    {
        // No free spins are left, but the video spin is available.
        using var run = ToMenu(r => { PlayerPrefs.SetInt("spin", 0); PlayerPrefs.SetString("canFreeLucky", "yes"); });
        run.Do("click Btn_LuckyWheel");
        run.Do("click Btn_WatchSpin");
        // The video spin starts the disc at once and marks the video spin as used.
        Assert.True(GameObject.Find("Canvas/UIServer/LuckyWheel/Wheel").GetComponent<DiscScript>().isPlaying);
        Assert.Equal("no", FreeCoinLuckyUtils.main.canFreeLucky);
        Assert.True(run.Until(() => Open("UIServer/RewardLucky") || Open("Notify"), 40));
        run.Do("wait 0.1");
        // An 07:59: cooldown shows, and the video button stays off until it ends.
        Assert.StartsWith("07:59:", T("Canvas/UIServer/LuckyWheel/LuckyTime"));
        Assert.False(GameObject.Find("Canvas/UIServer/LuckyWheel/Btn_WatchSpin").GetComponent<Button>().interactable);

        // A day change restores one free spin and writes no log line mentioning LuckyWheelUtils.
        run.Do("away 1440");
        Assert.Equal(1, FreeCoinLuckyUtils.main.spin);
        Assert.DoesNotContain(Engine.Log, l => l.Contains("LuckyWheelUtils"));
    }

    [Fact]
    public void SavedCooldownsShowAtOnceAndAQuickPlayFromTheTitleKeepsThem()
    {
        using var run = ToMenu(r =>
        {
            // Both the wheel and the free coin video are saved as already on cooldown from now,
            // with no time to add.
            PlayerPrefs.SetInt("spin", 0);
            foreach (var k in new[] { "FreeLucky", "FreeIAP" })
            {
                PlayerPrefs.SetString("can" + k, "no");
                PlayerPrefs.SetFloat(k + "TimeToAdd", 0);
                PlayerPrefs.SetString("TimeSpent_" + k, UnbiasedTime.Instance.Now().ToString());
            }
        });
        // Both pages show their full countdowns at once, even though ToMenu leaves the title
        // quickly.
        run.Do("click Btn_LuckyWheel");
        Assert.StartsWith("07:59:", T("Canvas/UIServer/LuckyWheel/LuckyTime"));
        run.Do("call UIServer.HideAll");
        run.Do("click Btn_FreeCoin");
        Assert.StartsWith("23:59:", T("Canvas/UIServer/FreeCoinPopup/Btn_FreeCoins/Time"));
    }

    [Fact]
    public void LikeShareAndTheFreeCoinVideoPayOnceAndRateIsRemembered()
    {
        using var run = ToMenu();
        run.Do("click Btn_FreeCoin");
        // Like pays 20 once: calling OnClick_Like again adds nothing, and the button is gone.
        run.Do("click Btn_Like");
        run.Do("call FreeCoinUI.OnClick_Like");
        Assert.Equal(220, FieldData.main.coin);
        Assert.False(Open("UIServer/FreeCoinPopup/Btn_Like"));
        // Waits until shared is saved; calling OnClick_Share again still pays only once, bringing
        // the total to 240.
        run.Do("click Btn_Share");
        Assert.True(run.Until(() => PlayerPrefs.GetInt("shared") == 1, 5));
        run.Do("call FreeCoinUI.OnClick_Share");
        run.Do("wait 2");
        Assert.Equal(240, FieldData.main.coin);
        run.Do("click Btn_Rate");
        Assert.Equal(1, PlayerPrefs.GetInt("rated"));

        // The free coin video pays 20, saves canFreeIAP as no, starts a 23:59: countdown and
        // disables its button.
        run.Do("click Btn_FreeCoins");
        Assert.Equal(260, FieldData.main.coin);
        Assert.Equal("no", PlayerPrefs.GetString("canFreeIAP"));
        Assert.Equal("Video completed. \n You will be rewarded 20 coins free!", T("Canvas/Notify/Text"));
        Assert.StartsWith("23:59:", T("Canvas/UIServer/FreeCoinPopup/Btn_FreeCoins/Time"));
        Assert.False(GameObject.Find("Canvas/UIServer/FreeCoinPopup/Btn_FreeCoins").GetComponent<Button>().interactable);
        // After a day, the video is available again.
        run.Do("away 1441");
        Assert.Equal("yes", FreeCoinIAPUtils.main.canFreeIAP);
    }

    [Fact]
    public void GreyedButtonsRefuseAPressAndPayNothing()
    {
        // Spun30 makes achievement 2 claimable, and spin 0 leaves only the video spin.
        using var run = ToMenu(r => { PlayerPrefs.SetInt("spin", 0); PlayerPrefs.SetString("GameAchieve", Spun30); });
        // A press on a non-interactable button comes back from run.Do as text starting with
        // error:.
        void Refused(string button) => Assert.StartsWith("error:", run.Do("click " + button));
        run.Do("click Btn_Achievement");
        run.Do("click Canvas/UIServer/Achievement/Rows/2/achieve_btn");
        Refused("Canvas/UIServer/Achievement/Rows/2/achieve_btn");
        run.Do("call UIServer.HideAll");
        run.Do("click Btn_FreeCoin");
        run.Do("click Btn_FreeCoins");
        Refused("Btn_FreeCoins");
        run.Do("call UIServer.HideAll");
        run.Do("click Btn_LuckyWheel");
        run.Do("click Btn_WatchSpin");
        Refused("Btn_WatchSpin");
        // Only the first press of each button pays: the claim's 80 and the video's 20 on top of
        // 200 give 300, and the uncollected spin reward adds nothing.
        Assert.Equal(300, FieldData.main.coin);
    }

    [Fact]
    public void BuyingWithCoinsTakesThePriceOrOpensTheCoinShop()
    {
        using var run = ToMenu();
        run.Do("click Btn_Shop");
        // Wand_3 costs 90: 200 becomes 110 and three wands are owned, shown in the shop, the coin
        // text and the purchase popup, and saved.
        run.Do("click Wand_3/Shop_Btn");
        Assert.Equal(110, FieldData.main.coin);
        Assert.Equal(3, FieldData.main.getBooster(ConstantObj.MagicWand));
        Assert.Equal("3", T("Canvas/UIServer/ShopPanel/Boosters/Wand_3/Owned/Text"));
        Assert.Equal("110", T("Canvas/Coin"));
        Assert.Equal("3", GameObject.Find("Canvas/PurchasePopup/Item").GetComponent<Image>().sprite.name);
        Assert.Equal("3", T("Canvas/PurchasePopup/Item/Text"));
        Assert.Equal(110, GameRun.Pref("GameData").ToInt("coin"));

        run.Do("click Btn_OK");
        // The coin tab is switched off first, so the check below sees the refused purchase switch
        // it on.
        GameObject.Find("Canvas/UIServer/ShopPanel/Tab_Coins").GetComponent<Toggle>().isOn = false;
        // Book_10 costs more than the 110 left: nothing is taken, no book is owned, and no popup
        // opens.
        run.Do("click Book_10/Shop_Btn");
        Assert.Equal(110, FieldData.main.coin);
        Assert.Equal(-1, FieldData.main.getBooster(ConstantObj.MagicBook));
        Assert.False(Open("PurchasePopup"));
        Assert.True(GameObject.Find("Canvas/UIServer/ShopPanel/Tab_Coins").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void CoinPacksShowTheSaleAndAreCreditedOnlyWhenTheStoreApproves()
    {
        using var run = ToMenu();
        (CC_Interface.Current.SaleState, CC_Interface.Current.propo_sale) = (true, 20);
        run.Do("call DataAssistant.QuitGamePlay");
        Assert.True(run.Scene("LoadingScene") && run.Scene("Menu"));
        run.Do("wait 0.3");
        run.Do("click Btn_CoinShop");
        const string pack = "Canvas/UIServer/ShopPanel/Coins/x_2/";
        // Pack x_2 shows 660 against 550 without the sale, because 550 plus 20% is 660.
        Assert.Equal(("660", "550", "+ 20%", "$4,99"), (T(pack + "Text"), T(pack + "Text_SaleOff"), T(pack + "BonusText"), T(pack + "Buy_Btn/Text")));
        Assert.Equal("Sale Off 20%", T("Canvas/UIServer/ShopPanel/SaleLabel/Text"));

        Billing.Asked.Clear();
        // Without approval the store is asked for coinpack_2, but no coins arrive and no loading
        // page stays open.
        run.Do("click x_2/Buy_Btn");
        Assert.Equal(200, FieldData.main.coin);
        Assert.Equal(new[] { "coinpack_2" }, Billing.Asked);
        Assert.False(Open("UIServer/LoadingIAP"));
        run.Do("call ShopPanelUtil.OnClickRestorePurchase");
        Assert.Equal("restore", Billing.Asked.Last());
        // With approval the pack's 660 is added, so 200 plus 660 gives 860 in the data and on
        // screen.
        try
        {
            Billing.ApprovedByTest = true;
            run.Do("click x_2/Buy_Btn");
        }
        finally { Billing.ApprovedByTest = false; }
        Assert.Equal(860, FieldData.main.coin);
        Assert.Equal("860", T("Canvas/Coin"));
    }

    [Fact]
    public void AdRemovalStartsItsCountdownOnlyWhenApprovedAndKeepsItAcrossARestart()
    {
        using var run = ToMenu();
        run.Do("click Btn_RemoveAds");
        // A refused purchase leaves canRemoveAds at no.
        run.Do("click x_1");
        Assert.Equal("no", RemoveAds.main.canRemoveAds);
        try
        {
            Billing.ApprovedByTest = true;
            // An approved x_1 starts a seven-day countdown, read as 07D:00:00:00 or a few seconds
            // less.
            run.Do("click x_1");
            run.Do("wait 1.5");
            Assert.Matches("^0(7D:00:00:00|6D:23:59:5.)$", T("Canvas/RemoveAdsTime"));
            // After quitting and restarting, the saved flag is yes and MAX holds 7.
            run.Do("quit");
            run.Start();
            Assert.True(run.Scene("Main"));
            Assert.Equal(("yes", 7f), (PlayerPrefs.GetString("canRemoveAds"), PlayerPrefs.GetFloat("MAX")));
            run.Do("call UIMain.OnClick_PlayGame");
            Assert.True(run.Scene("Menu", 20));
            run.Do("wait 1");
            // The countdown resumes from the saved state.
            Assert.StartsWith("06D:23:59:", T("Canvas/RemoveAdsTime"));
            // Moving a day away takes a day off the countdown.
            run.Do("away 1441");
            run.Do("wait 1.1");
            Assert.StartsWith("05D:23:5", T("Canvas/RemoveAdsTime"));

            // Buying x_3 saves blockRemoveAds as yes and hides both the x_1 offer and the
            // countdown.
            run.Do("click Btn_RemoveAds");
            run.Do("click x_3");
        }
        finally { Billing.ApprovedByTest = false; }
        Assert.Equal("yes", PlayerPrefs.GetString("blockRemoveAds"));
        Assert.False(Open("UIServer/RemoveAdsPopup/RemoveAds1") || Open("RemoveAdsTime"));
    }

    [Fact]
    public void CallRefusesWhatOnlyAnApprovedPurchaseReaches()
    {
        using var run = ToMenu();
        // call refuses to reach these handlers directly, so neither flag changes.
        foreach (var m in new[] { "BuyRemoveAdsSuccess 3", "ActiveRemoveAds 1" })
            Assert.StartsWith("error:", run.Do("call RemoveAds." + m));
        Assert.Equal(("no", "no"), (RemoveAds.main.canRemoveAds, PlayerPrefs.GetString("blockRemoveAds", "no")));
    }

    [Fact]
    public void AfterARefusedAdRemovalTheShopOpens()
    {
        using var run = ToMenu();
        // A refused ad removal still lets the coin shop open its coin list.
        run.Do("click Btn_RemoveAds");
        run.Do("click x_1");
        run.Do("click Btn_CoinShop");
        Assert.True(Open("UIServer/ShopPanel/Coins"));
    }

    [Fact]
    public void VideoButtonsRewardAFinishedVideoAndReportASkipOrAFailure()
    {
        // Four lives leave room for the video life to add one.
        using var run = ToMenu(r => Lives(4));
        run.Do("click Btn_Lives");
        // The video life brings the count to 5, closes MoreLives and saves canFreeLive as no.
        run.Do("click Btn_VideoLife");
        Assert.Equal(5, LivesUtil.LifeCounter);
        Assert.False(Open("UIServer/MoreLives"));
        Assert.Equal("no", PlayerPrefs.GetString("canFreeLive"));

        run.Do("click Btn_FreeCoin");
        try
        {
            // Skipped and failed videos show their notices, pay nothing and leave the free coin
            // video available.
            VideoAds.Result = "skipped";
            run.Do("click Btn_FreeCoins");
            Assert.Equal("Video has been skipped!", T("Canvas/Notify/Text"));
            run.Do("click Btn_OK");
            run.Do("wait 1.1");
            VideoAds.Result = "failed";
            run.Do("click Btn_FreeCoins");
            Assert.Equal("Watching video failed!", T("Canvas/Notify/Text"));
        }
        finally { VideoAds.Result = "finished"; }
        Assert.Equal(200, FieldData.main.coin);
        Assert.Equal("yes", FreeCoinIAPUtils.main.canFreeIAP);

        // a restart a day after the free life was used offers it again
        run.Do("quit");
        // Written while the program is stopped, so the next start reads this stamp from a day
        // earlier.
        PlayerPrefs.SetString("TimeSpent_FreeLive", UnbiasedTime.Instance.Now().AddDays(-1).ToString());
        run.Start();
        Assert.True(run.Scene("Main"));
        Assert.Equal("yes", PlayerPrefs.GetString("canFreeLive"));
    }
}
