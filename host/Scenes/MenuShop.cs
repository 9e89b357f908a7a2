// The level map's gift, wheel and shop parts: the daily gift (timer, nine cards, reward), the lucky wheel
// (spin, video spin, countdown, reward page), the free-coins popup, the shop on "Canvas" (booster rows by
// ShopData id, coin packs x_1..x_6 through the store, purchase popup), ad removal (x_1..x_3 through the
// store, countdown) and the video buttons (each with ShowRewardvideos on the same object).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The order of this array matters: Shop reaches the FreeMove, Wand, Wizard and Broom rows
        /// by the indices 1, 2, 3 and 6, so reordering it attaches those counters to the wrong
        /// rows.
        /// </summary>
        static readonly string[] ShopRows = { "Book_3", "FreeMove_3", "Wand_3", "Wizard_3", "Combo_3", "Bat_3", "Broom_3", "Book_10", "Lives_5", "Gift_1" };

        /// <summary>
        /// This runs after Menu has made Timers, the MoreLives page and the Magic popups. Those are
        /// found by name, and a missing one makes Find return null, so the .gameObject that follows
        /// throws.
        /// </summary>
        static partial void MenuShop(GameObject canvas, GameObject server, List<UIServer.Page> pages)
        {
            GameObject P(string name) { pages.Add(Page(name)); return Panel(server, name); }
            // Transform.Find with a plain name searches only the direct children of the UIServer
            // object.
            GameObject In(string page) => server.transform.Find(page).gameObject;
            var timers = canvas.transform.Find("Timers").gameObject;
            // As in Menu, each action resolves UIServer.main only at click time.
            foreach (var (name, act) in new (string, Action)[] {
                ("Btn_DailyGift", () => UIServer.main.ShowRewards()), ("Btn_LuckyWheel", () => UIServer.main.ShowLuckyWheel()),
                ("Btn_FreeCoin", () => UIServer.main.ShowFreeCoin()), ("Btn_Shop", () => UIServer.main.ShowBoosterShopPopup()),
                ("Btn_CoinShop", () => UIServer.main.ShowCoinShopPopup()), ("Btn_RemoveAds", () => UIServer.main.OnClick_RemoveAds()) })
                Button(canvas, name, act);

            // Daily gift: the timer on the scene's timers, the popup with its grid of nine cards.
            var gift = timers.AddComponent<DailyGift>();
            // The nine cards are direct children of Grid, named "0" to "8".
            var gp = P("DailyGift");
            var cards = gp.AddComponent<DailyGiftUtil>();
            cards.grid = Child(gp, "Grid");
            for (int i = 0; i < 9; i++)
            {
                var card = Image(cards.grid, i.ToString()).gameObject;
                card.AddComponent<Animation>();
                card.AddComponent<_2dxFX_Shiny_Reflect>();
            }
            cards.moneyObject = new[] { Child(gp, "Money1"), Child(gp, "Money2"), Child(gp, "Money3") };
            cards.replaceSprite = Resources.Load<Sprite>("Sprite/card_back");
            var won = Child(gp, "GiftReward", false);
            won.AddComponent<Animation>();
            cards.showReward = won.AddComponent<ShowReward>();
            cards.showReward.image = Image(won, "Item");
            cards.showReward.numberTextObject = Child(won, "Number");
            Text(cards.showReward.numberTextObject, "Text");
            // Nine sprites in a fixed order; ShowReward receives them in exactly this order.
            cards.showReward.sprites = Sprites("gift_coin50", "gift_combo", "gift_wizard", "gift_freemove", "gift_wand", "gift_coin100", "gift_broom", "gift_book", "gift_coin1000");
            // Here the gift's play, b23 and time objects are placed inside the popup rather than
            // under Timers.
            gift.playObject = Button(gp, "Btn_PlayGift", () => cards.PlayGift(), "Play").gameObject;
            gift.b23 = Child(gp, "b23");
            gift.timeObject = Child(gp, "GiftTime");
            Text(gift.timeObject, "Text").gameObject.AddComponent<DailyGiftTimer>();
            Button(gp, "Btn_Close", () => cards.Close_DailyGift());

            // Lucky wheel: the wheel (DiscScript and LuckyWheel on one object, as Reward comes by
            // SendMessage), its eight slots, the free spin, the video spin, the countdown, the reward page.
            var lucky = timers.GetComponent<FreeCoinLuckyUtils>();
            // This is the FreeCoinLuckyUtils that Menu added to Timers without icons; its icon and
            // popup fields are filled in here.
            lucky.warningIcon = Child(canvas, "LuckyWarning");
            var lw = P("LuckyWheel");
            var lwu = lw.AddComponent<LuckyWheelUtils>();
            lucky.luckyObject = lw;
            lucky.warningIconPopup = Child(lw, "Warning");
            var wheel = Child(lw, "Wheel");
            // DiscScript and LuckyWheel sit on the same Wheel object and are given references to
            // each other.
            var disc = wheel.AddComponent<DiscScript>();
            var lwheel = wheel.AddComponent<LuckyWheel>();
            disc.luckyWheel = lwheel;
            disc.ticker = Child(lw, "Ticker");
            disc.parentObject = Child(lw, "Markers");
            lwheel.discScript = disc;
            lwheel.items = new GameObject[8];
            // The labels are only text: Slot0 shows "10" and Slot7 shows "Nothing".
            var prizes = new[] { "10", "25", "5", "50", "15", "20", "30", "Nothing" };
            for (int i = 0; i < 8; i++)
            {
                lwheel.items[i] = Child(wheel, "Slot" + i);
                lwheel.items[i].AddComponent<Animation>();
                Text(lwheel.items[i], "Text", prizes[i]);
            }
            lwheel.spineAround = Child(lw, "Border").AddComponent<Spine.Unity.SkeletonGraphic>();
            // The chained assignment stores the same spin button in both lwheel.play_Btn and
            // lwu.playObject.
            lwheel.play_Btn = lwu.playObject = Button(lw, "Btn_Spin", () => lwheel.Play(), "Spin").gameObject;
            lwu.watchObject = Video<FreeLuckyUnityAdsButton>(lw, "Btn_WatchSpin", 2, "Watch video").gameObject;
            lwu.timeObject = Text(lw, "LuckyTime").gameObject;
            lwu.timeObject.AddComponent<LuckyCountDownTime>();
            Button(lw, "Btn_Close", () => lwheel.Close_OnClick());
            var rl = P("RewardLucky");
            rl.AddComponent<SetRewardUI>().textCoin = Text(rl, "Coins");
            // The RewardLuckyUI is looked up each time the button is clicked, not while the scene
            // is built.
            Button(rl, "Btn_Get", () => UnityEngine.Object.FindObjectOfType<RewardLuckyUI>().OnClick_Get(), "Get");

            // Free coins: like, share, rate, the wheel, and coins by video on a cooldown.
            timers.AddComponent<FreeCoinIAPUtils>().warningObject = Child(canvas, "FreeCoinWarning");
            // The like and share buttons are stored on FreeCoinUI, while the rate and wheel
            // buttons are only wired to it.
            var fc = P("FreeCoinPopup");
            var fcu = fc.AddComponent<FreeCoinUI>();
            fcu.likeBtn = Button(fc, "Btn_Like", () => fcu.OnClick_Like(), "Like +20").gameObject;
            fcu.shareBtn = Button(fc, "Btn_Share", () => fcu.OnClick_Share(), "Share +20").gameObject;
            Button(fc, "Btn_Rate", () => fcu.OnClick_Rate(), "Rate");
            Button(fc, "Btn_Watch", () => fcu.OnClick_Watch(), "Lucky wheel");
            var iap = Video<FreeIAPUnityAdsButton>(fc, "Btn_FreeCoins", 1, null);
            // The time, free and warning objects are children of the video button itself.
            iap.timeObject = Text(iap.gameObject, "Time").gameObject;
            iap.freeObject = Text(iap.gameObject, "Free", "Free +20").gameObject;
            iap.warningObject = Child(iap.gameObject, "Warning");
            Button(fc, "Btn_Close", () => UIServer.main.HideCurrent());

            // Each pair is a page name and a ShopData id. All four pages already exist from Menu,
            // and Shop finds them directly under the UIServer object.
            Shop(canvas, server, pages, ("MagicBookPopup", "Book_3"), ("MagicComboPopup", "Combo_3"), ("MagicBatPopup", "Bat_3"), ("MoreLives", "Lives_5"));

            // A life by video in the lives popup.
            Video<LivesUnityAdsButton>(In("MoreLives"), "Btn_VideoLife", 3, "Watch video +1 life");

            // Ad removal: the countdown (the remove-ads badge) and the three products.
            var ads = timers.AddComponent<RemoveAds>();
            // In this scene removeAds_btn holds a text object that shows the countdown, not a
            // button.
            ads.removeAds_btn = Text(canvas, "RemoveAdsTime").gameObject;
            ads.removeAds_btn.AddComponent<RemoveAdsUI>();
            var rp = P("RemoveAdsPopup");
            var labels = new[] { "7 days", "30 days", "Forever" };
            // For i = 1 to 3 this builds RemoveAds1 with x_1 "7 days", RemoveAds2 with x_2 "30
            // days" and RemoveAds3 with x_3 "Forever"; labels is read at i - 1.
            for (int i = 1; i <= 3; i++)
                Button(Child(rp, "RemoveAds" + i), "x_" + i, null, labels[i - 1]).gameObject.AddComponent<RemoveAdsPurchaseButton>();
            Button(rp, "Btn_Close", () => UIServer.main.HideAll());
        }

        // The shop: UIControl on "Canvas", booster rows matched by position (and by name in the popups
        // given, each row by its page and ShopData id), coin packs through the store, the purchase popup.
        static void Shop(GameObject canvas, GameObject server, List<UIServer.Page> pages, params (string page, string id)[] rows)
        {
            // This local helper adds to the same pages list the caller passed in, so ShopPanel,
            // LoadingIAP and the others join the map's pages.
            GameObject P(string name) { pages.Add(Page(name)); return Panel(server, name); }
            var shop = canvas.AddComponent<UIControl>();
            var sp = P("ShopPanel");
            var spu = sp.AddComponent<ShopPanelUtil>();
            spu.coinTog = Child(sp, "Tab_Coins");
            spu.coinTog.AddComponent<Toggle>();
            spu.boosterTog = Child(sp, "Tab_Boosters");
            spu.boosterTog.AddComponent<Toggle>();
            spu.removeadsTog = Child(sp, "Tab_RemoveAds");
            spu.removeadsTog.AddComponent<Toggle>();
            spu.restorePurchase = Button(sp, "Btn_Restore", () => spu.OnClickRestorePurchase(), "Restore").gameObject;
            Text(sp, "HideText").gameObject.AddComponent<CoinValueUI>();
            shop.saleLabel = Child(sp, "SaleLabel");
            Text(shop.saleLabel, "Text");
            shop.boosterPanel = Child(sp, "Boosters");
            // ConvertAll keeps the order, so shopObjects[k] is the row for ShopRows[k]; for
            // example, shopObjects[6] is Broom_3.
            shop.shopObjects = Array.ConvertAll(ShopRows, id => ShopRow(shop.boosterPanel, id));
            // Only four rows get an owned counter. Each index must match that booster's place in
            // ShopRows.
            Counter<UpdateNumberFreeMove>(shop.shopObjects[1]);
            Counter<UpdateNumberWand>(shop.shopObjects[2]);
            Counter<UpdateNumberWizard>(shop.shopObjects[3]);
            Counter<UpdateNumberBroom>(shop.shopObjects[6]);
            shop.coinPanel = Child(sp, "Coins");
            shop.coinObjects = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                // Index i = 0 to 5 creates the packs x_1 to x_6.
                var pack = shop.coinObjects[i] = Child(shop.coinPanel, "x_" + (i + 1));
                foreach (var t in new[] { "Text", "Text_SaleOff", "BonusText" }) Text(pack, t);
                Child(pack, "Bonus");
                Button(pack, "Buy_Btn", null, "").gameObject.AddComponent<IAPPurchaseButton>();
            }
            Button(sp, "Btn_Close", () => UIServer.main.HideCurrent());
            // shopObjects1 follows the order of the rows argument. From MenuShop, that means [0]
            // is Book_3 in MagicBookPopup and [3] is Lives_5 in MoreLives.
            shop.shopObjects1 = Array.ConvertAll(rows, r => ShopRow(server.transform.Find(r.page).gameObject, r.id));
            var bought = Child(canvas, "PurchasePopup", false);
            bought.AddComponent<Animation>();
            shop.showPurchase = bought.AddComponent<ShowPurchase>();
            shop.showPurchase.item = Image(bought, "Item").gameObject;
            Text(shop.showPurchase.item, "Text");
            Button(bought, "Btn_OK", () => shop.showPurchase.OnClick_OK());
            // The LoadingIAP page holds only this waiting text.
            Text(P("LoadingIAP"), "Text", "Waiting for the store...");
        }

        // A shop row named by its ShopData id: amount, price button (buying the row's id) and bonus label.
        static GameObject ShopRow(GameObject parent, string id)
        {
            // The row takes the ShopData id as its name, so the same id can appear in several
            // parents: once under Boosters and once in a popup.
            var row = Child(parent, id);
            Text(row, "Text");
            var buy = Button(row, "Shop_Btn", null, "").gameObject.AddComponent<BuyItem>();
            // The listener is added after the component exists so it can capture buy and pass the
            // row it belongs to.
            buy.GetComponent<Button>().onClick.AddListener(() => buy.OnClick(row));
            Text(Child(row, "Bonus"), "Text");
            return row;
        }

        static void Counter<T>(GameObject row) where T : NumberBoosterUI
        {
            // Each counter adds an "Owned" child with a text. The NumberBoosterUI subtype T is put
            // on the row, with that child as its label.
            var label = Child(row, "Owned");
            Text(label, "Text");
            row.AddComponent<T>().label = label;
        }
    }
}
