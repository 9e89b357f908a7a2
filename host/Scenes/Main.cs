// The title scene "Main": the timers (first, so the life count is read before the first save),
// the kept data object (DataAssistant with the saved-data singletons), the settings, and the title canvas with UIMain and its pages.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        static void Title()
        {
            // The timer components all share this one root object, and each child made below
            // (warning icons, the gift's play and time objects, the remove-ads button) is stored
            // in a field of the component that was just added, so every one of those fields points
            // at an object under Timers.
            var timers = Root("Timers");
            timers.AddComponent<LivesUtil>();
            timers.AddComponent<FreeLiveUtils>();
            var lucky = timers.AddComponent<FreeCoinLuckyUtils>();
            lucky.warningIcon = Child(timers, "WarningIcon");
            lucky.warningIconPopup = Child(timers, "WarningIconPopup");
            var iap = timers.AddComponent<FreeCoinIAPUtils>();
            iap.warningObject = Child(timers, "FreeCoinWarning");
            var gift = timers.AddComponent<DailyGift>();
            gift.b23 = Child(timers, "b23");
            gift.playObject = Child(timers, "GiftPlay");
            gift.timeObject = Child(timers, "GiftTime");
            Text(gift.timeObject, "Text");
            var ads = timers.AddComponent<RemoveAds>();
            ads.removeAds_btn = Button(timers, "RemoveAdsButton").gameObject;

            // DataAssistant and the three Field components live together on one root object rather
            // than on the canvas.
            var data = Root("DataAssistant");
            data.AddComponent<DataAssistant>();
            data.AddComponent<FieldData>();
            data.AddComponent<FieldLevel>();
            data.AddComponent<FieldAchievement>();

            var canvas = Root("Canvas");
            var setting = canvas.AddComponent<AssistantSetting>();
            // Each pair is loaded from Resources under "Sprite/" with the "on" sprite at index 0
            // and the "off" sprite at index 1; a missing sprite leaves null in its slot.
            setting.m_spriteSound = new[] { Resources.Load<Sprite>("Sprite/sound_on"), Resources.Load<Sprite>("Sprite/sound_off") };
            setting.m_spriteMusic = new[] { Resources.Load<Sprite>("Sprite/music_on"), Resources.Load<Sprite>("Sprite/music_off") };
            // The button lambdas capture ui, so each click calls the UIMain added here.
            var ui = canvas.AddComponent<UIMain>();
            ui.btn_Fb = Button(canvas, "Btn_FB", () => ui.OnClick_FB()).gameObject;
            ui.uiloading = Child(canvas, "UILoading");
            Button(canvas, "Btn_Play", () => ui.OnClick_PlayGame());
            Button(canvas, "Btn_Achievement", () => ui.OnClick_Achievement());
            Button(canvas, "Btn_Leaderboard", () => ui.OnClick_Leaderboard());

            var reward = Child(canvas, "RewardLuckyUI").AddComponent<RewardLuckyUI>();
            reward.coin_object = Child(reward.gameObject, "Coin");
            reward.coin_object.AddComponent<Animation>();
            Text(reward.coin_object, "Text");

            var server = Child(canvas, "UIServer");
            var pages = new List<UIServer.Page>();
            // P records the page by name and creates its panel under the UIServer object, so the
            // order of P calls is the order of pages in the array UIServer receives.
            GameObject P(string name) { pages.Add(Page(name)); return Panel(server, name); }
            Achievements(P("Achievement"));
            // These five pages get only an empty panel here.
            foreach (var p in new[] { "Leaderboard", "ShopPanel", "LuckyWheel", "DailyGift", "RewardLucky" })
                P(p);
            QuitPopup(P("QuitPopup"));
            // TitleSocial adds its pages to the same list, so it has to run before the list is
            // copied into an array.
            TitleSocial(canvas, server, pages);
            // ToArray copies the list as it stands, so any page added after this line would never
            // reach UIServer.
            server.AddComponent<UIServer>().pages = pages.ToArray();
            Done();
        }
    }
}
