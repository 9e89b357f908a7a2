// The level map scene "Menu": the audio object, the map (LevelsMap with LevelButtonMap), and the canvas
// with the scene's timers, settings, lives and coin counters, the cheat buttons, the notices and the
// UIServer pages (level popup with its booster slots, achievements, settings, help, quit, ...).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        static void Menu()
        {
            var audio = Root("AudioAssistant");
            // Two AudioSource components sit on the same object, and AudioAssistant is added only
            // after both exist.
            audio.AddComponent<AudioSource>();
            audio.AddComponent<AudioSource>();
            audio.AddComponent<AudioAssistant>();

            var map = Root("Map");
            map.AddComponent<LevelsMap>();
            var lbm = map.AddComponent<LevelButtonMap>();
            // The effect object goes through Engine.MakePrefab before LevelButtonMap stores it.
            lbm.buttonEffect = Engine.MakePrefab(new GameObject("LevelEffect"));
            lbm.comingSoon = Child(map, "ComingSoon");
            lbm.comingSoon.AddComponent<Animation>();
            // Board receives the MapText method itself, not a string, so the map text is rebuilt
            // on every call and reflects the current levels and stars.
            Commands.Board = MapText;

            var canvas = Root("Canvas");
            var timers = Child(canvas, "Timers");
            timers.AddComponent<LivesUtil>();
            timers.AddComponent<FreeLiveUtils>();
            // Here FreeCoinLuckyUtils gets no warning icons; MenuShop later looks up this same
            // component on Timers and assigns them.
            timers.AddComponent<FreeCoinLuckyUtils>();
            canvas.AddComponent<MenuAssistant>();
            var setting = canvas.AddComponent<AssistantSetting>();
            // Sprites keeps the order of the names, so index 0 is the "on" sprite and index 1 the
            // "off" sprite.
            setting.m_spriteSound = Sprites("sound_on", "sound_off");
            setting.m_spriteMusic = Sprites("music_on", "music_off");

            var lives = Child(canvas, "Lives").AddComponent<LivesUI>();
            lives.lifeText = Text(lives.gameObject, "Count");
            lives.timeText = Text(lives.gameObject, "Time");
            lives.hideText = Text(lives.gameObject, "HideTime");
            // The hide-time text starts disabled while the count and time texts stay enabled.
            lives.hideText.enabled = false;
            Text(canvas, "Coin").gameObject.AddComponent<CoinValueUI>();

            var reward = Child(canvas, "RewardLuckyUI").AddComponent<RewardLuckyUI>();
            reward.coin_object = Child(reward.gameObject, "FlyCoin");
            reward.coin_object.AddComponent<Animation>();
            Text(reward.coin_object, "Text");
            foreach (var name in new[] { "BtnCheat", "BtnCheatOther" })
            {
                // The listener is added after the button exists so the lambda can capture this
                // iteration's own cheat and pass its GameObject; each of the two buttons reports
                // itself.
                var cheat = Button(canvas, name);
                cheat.onClick.AddListener(() => FieldLevel.main.ClickOnCheat(cheat.gameObject));
            }

            var notify = Child(canvas, "Notify", false);
            notify.AddComponent<Animation>();
            var nu = notify.AddComponent<NotifyUI>();
            nu.show = "show";
            nu.hide = "hide";
            nu.tittleObject = Text(notify, "Title").gameObject;
            nu.textObject = Text(notify, "Text").gameObject;
            nu.icons = Child(notify, "Icons");
            Image(nu.icons, "target");
            Image(nu.icons, "mode");
            Button(notify, "Btn_OK", () => nu.SetActive(false));
            var achieve = Child(canvas, "NotifyAchievement", false);
            achieve.AddComponent<Animation>();
            var na = achieve.AddComponent<NotifyAchievement>();
            na.tittle = Text(achieve, "Title");
            na.description = Text(achieve, "Text");

            var server = Child(canvas, "UIServer");
            var pages = new List<UIServer.Page>();
            GameObject P(string name) { pages.Add(Page(name)); return Panel(server, name); }
            // Each action reads the static main instance only when the button is clicked, so
            // UIServer.main need not exist yet; the UIServer component is added near the end of
            // this method.
            foreach (var (name, act) in new (string, Action)[] {
                ("Btn_Setting", () => AssistantSetting.main.OnClick_Setting()), ("Btn_Help", () => UIServer.main.ShowHelpPopup()),
                ("Btn_World", () => UIServer.main.ShowWorldSelect()), ("Btn_Inbox", () => UIServer.main.ShowInbox()),
                ("Btn_Achievement", () => UIServer.main.ShowPage("Achievement")), ("Btn_Lives", () => UIServer.main.ShowMoreLives()),
                ("Btn_Home", () => UIServer.main.QuitMainScene()) })
                Button(canvas, name, act);

            LevelPopup(P("LevelPopup"));
            Button(P("MoreLives"), "Btn_Close", () => UIServer.main.HideAll());
            var sp = P("Setting");
            setting.btnSound = Button(sp, "Btn_Sound", () => AssistantSetting.main.OnClick_Sound()).gameObject;
            setting.btnMusic = Button(sp, "Btn_Music", () => AssistantSetting.main.OnClick_Music()).gameObject;
            Button(sp, "Btn_Notification", () => AssistantSetting.main.OnClick_Notification());
            Button(sp, "Btn_Close", () => UIServer.main.HideAll());
            Achievements(P("Achievement"));
            // This makes six pages, HelpPopup0 to HelpPopup5, with 1-based captions: i = 0 gives
            // "Help 1/6" and i = 5 gives "Help 6/6".
            for (int i = 0; i < 6; i++)
            {
                var help = P("HelpPopup" + i);
                Text(help, "Text", "Help " + (i + 1) + "/6");
                Button(help, "Btn_Next", () => UIServer.main.ShowNextHelp());
                Button(help, "Btn_Back", () => UIServer.main.ShowBackHelp());
                Button(help, "Btn_Close", () => UIServer.main.HideAll());
            }
            foreach (var name in new[] { "WorldSelect", "MessageBox" })
                Button(P(name), "Btn_Close", () => UIServer.main.HideAll());
            QuitPopup(P("QuitPopup"));
            // These three popups close with HideCurrent, while most other pages here close with
            // HideAll.
            foreach (var name in new[] { "MagicBookPopup", "MagicComboPopup", "MagicBatPopup" })
                Button(P(name), "Btn_Close", () => UIServer.main.HideCurrent());

            // MenuShop finds panels made above by name (MoreLives and the three Magic popups) and
            // the Timers object, so it must run after them. Both calls also add pages, so they
            // must run before the list is copied.
            MenuShop(canvas, server, pages);
            MenuSocial(canvas, server, pages);
            // UIServer is added last, once every page is in the list and the notice objects exist.
            var ui = server.AddComponent<UIServer>();
            ui.pages = pages.ToArray();
            ui.notifyPopup = nu;
            ui.achievePopup = achieve;
            Done();
        }

        /// <summary>
        /// Each name becomes Resources.Load of "Sprite/" plus that name, in the same order. For
        /// example, Sprites("a", "b") gives the sprites at Sprite/a and Sprite/b, and a name with
        /// no sprite yields null at its index.
        /// </summary>
        static Sprite[] Sprites(params string[] names) => names.Select(n => Resources.Load<Sprite>("Sprite/" + n)).ToArray();

        // The level popup: title, stars, score, the three booster slots (the owned count "N_<id>" with its
        // tick, or the add button "A_<id>", under a lock mask), the target icon and the buttons.
        static void LevelPopup(GameObject popup)
        {
            // ui is still null while the buttons are built. The lambdas capture the variable, not
            // its current value, so a click sees the LevelInfoUI assigned after the slots.
            LevelInfoUI ui = null;
            var title = Text(popup, "Title");
            var stars = new[] { Image(popup, "Star1").gameObject, Image(popup, "Star2").gameObject, Image(popup, "Star3").gameObject };
            var score = Text(popup, "Score");
            GameObject[] numbers = new GameObject[3], adds = new GameObject[3], masks = new GameObject[3];
            // The ids name the slots and their buttons: i = 0 gives Slot1 with N_1 and A_1, i = 1
            // gives Slot5, and i = 2 gives Slot6. The counter chosen follows the same index: Book,
            // then Combo, then Bat.
            var ids = new[] { 1, 5, 6 };
            for (int i = 0; i < 3; i++)
            {
                var slot = Child(popup, "Slot" + ids[i]);
                // n and a are declared inside the loop, so each iteration's lambdas capture that
                // slot's own buttons and hand them to OnClick_Booster.
                var n = Button(slot, "N_" + ids[i], null, "0").gameObject;
                n.AddComponent<NumberUI>().stick = Child(n, "Tick", false);
                n.GetComponent<Button>().onClick.AddListener(() => ui.OnClick_Booster(n));
                var a = Button(slot, "A_" + ids[i], null, "+").gameObject;
                a.GetComponent<Button>().onClick.AddListener(() => ui.OnClick_Booster(a));
                numbers[i] = n;
                adds[i] = a;
                masks[i] = Image(slot, "mask").gameObject;
                // Each slot's counter is pointed at that slot's N_ button, which starts with the
                // label "0".
                NumberBoosterUI counter = i == 0 ? slot.AddComponent<UpdateNumberBook>() : i == 1 ? slot.AddComponent<UpdateNumberCombo>() : slot.AddComponent<UpdateNumberBat>();
                counter.label = n;
            }
            var target = Image(popup, "Target").gameObject;
            Button(popup, "Btn_Mode", () => ui.OnClick_Mode());
            Button(popup, "Btn_Play", () => ui.Play_OnClick());
            Button(popup, "Btn_Close", () => ui.CloseLevelPopup());
            // On a child after the slots, so their counters wake before the popup fills them in.
            ui = Child(popup, "Info").AddComponent<LevelInfoUI>();
            (ui.tittle, ui.starObjects, ui.scoreText, ui.target) = (title, stars, score, target);
            (ui.numberObjects, ui.addObjects, ui.boosterMasks) = (numbers, adds, masks);
            // Enum.GetNames returns the names in order of their underlying values, so sprite i
            // matches the i-th value of FieldTarget, and each name must also be a sprite file
            // under Sprite/.
            ui.targetSprites = Sprites(Enum.GetNames(typeof(FieldTarget)));
            ui.modeSprites = Sprites(Enum.GetNames(typeof(GameMode)));
        }

        // The achievement rows, named by id 1..13, each with the children FieldAchievement fills in.
        static void Achievements(GameObject page)
        {
            var ui = page.AddComponent<AchievementUI>();
            ui.parentAchieve = Child(page, "Rows");
            // The bounds are inclusive, giving 13 rows named "1" to "13" under Rows.
            for (int id = 1; id <= 13; id++)
            {
                var row = Child(ui.parentAchieve, id.ToString());
                Child(row, "reward");
                // row is a new local in each iteration, so every Claim button passes its own row.
                Button(row, "achieve_btn", () => ui.Claim_OnClick(row), "Claim");
                Image(row, "Item");
                Image(row, "Status");
                Text(row, "Amount");
                Child(row, "Coin");
            }
            Button(page, "Btn_Close", () => UIServer.main.HideAll());
        }

        // The quit popup (title and map): Yes quits, No closes.
        static void QuitPopup(GameObject quit)
        {
            Text(quit, "Text", "Do you want to quit?");
            Button(quit, "Btn_Yes", () => UIServer.main.QuitApplication_OnClick());
            Button(quit, "Btn_No", () => UIServer.main.HideAll());
        }

        // The map for `show`: each loaded level with its stars (locked levels marked), and where the map is.
        static string MapText()
        {
            // If either the map or the data is not loaded, the result is an empty string.
            if (LevelsMap._instance == null || DataAssistant.main == null) return "";
            // Range(1, Count) yields the levels 1 through Count. An open level is its number
            // followed by one star per earned star, and a locked level is followed by "#". For
            // example, level 3 open with 2 stars gives "3**", open with no stars gives "3", and
            // locked gives "3#".
            var levels = Enumerable.Range(1, DataAssistant.main.LevelProfileMaps.Count)
                .Select(n => n + (LevelsMap.IsLevelOpen(n) ? new string('*', LevelsMap.GetStars(n)) : "#"));
            // A result reads like "map (#: locked, at level 2): 1*** 2* 3#", with the levels
            // separated by single spaces.
            return "map (#: locked, at level " + LevelsMap._instance.CurrentLevel + "): " + string.Join(" ", levels);
        }
    }
}
