// The board scene "Game": the camera, the piece prefabs ContainAssistant hands out, the board and
// session objects, the HUD, the setting popup, the reward popup, the shop and UIServer with the game's pages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the board scene the same way as the editor: roots stay inactive while components
        /// and references are set, and the final Done switches them on in build order, starting
        /// with the camera.
        /// </summary>
        static void Game()
        {
            var cam = Root("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);
            cam.AddComponent<Camera>().orthographicSize = 8;
            Root("basePosition");
            var audio = Root("AudioAssistant");
            audio.AddComponent<AudioSource>();
            audio.AddComponent<AudioSource>();
            audio.AddComponent<AudioAssistant>();
            Root("FB_Controller").AddComponent<FB_Controller>();
            GamePrefabs(Root("ContainAssistant").AddComponent<ContainAssistant>());
            var top = Root("TopBlock");
            top.transform.position = new Vector3(0, 6, 0);
            // A 9 by 1 collider six units above the centre, carrying HitCollider.
            top.AddComponent<BoxCollider2D>().size = new Vector2(9, 1);
            top.AddComponent<HitCollider>();

            var canvas = Root("Canvas");
            var server = Child(canvas, "UIServer");
            var pages = new List<UIServer.Page>();
            // GamePlayUI and AssistantSetting both sit on the canvas object itself, and their
            // fields are filled in below before Done wakes them.
            var ui = canvas.AddComponent<GamePlayUI>();
            var setting = canvas.AddComponent<AssistantSetting>();
            // For both sound and music, index 0 holds the on sprite and index 1 the off sprite.
            setting.m_spriteSound = new[] { Resources.Load<Sprite>("Sprite/sound_on"), Resources.Load<Sprite>("Sprite/sound_off") };
            setting.m_spriteMusic = new[] { Resources.Load<Sprite>("Sprite/music_on"), Resources.Load<Sprite>("Sprite/music_off") };
            var bg = Child(canvas, "Background");
            for (int i = 0; i < 5; i++) Image(bg, "Background" + i);
            bg.AddComponent<Background>();

            ui.moveObject = Child(canvas, "MoveObject");
            ui.timerObject = Child(canvas, "TimerObject");
            // Moves and Time each get a Text with Animation and MoveCounter under the holder
            // stored in GamePlayUI; the points counter sits directly on the canvas.
            Counter<MoveCounter>(ui.moveObject, "Moves");
            Counter<MoveCounter>(ui.timerObject, "Time");
            Counter<ScoreUI>(canvas, "Points");
            ui.stars = Child(canvas, "Stars");
            for (int i = 0; i < 3; i++) Image(ui.stars, "Star" + (i + 1));
            ui.stars.AddComponent<StarUI>().starSprite = Resources.Load<Sprite>("Sprite/star");
            ui.scoreBarObject = Image(canvas, "ScoreBar").gameObject;
            // The score bar starts empty, so, like any Image with fillAmount under 1, show lists
            // it as 'bar 0.00'.
            ui.scoreBarObject.GetComponent<Image>().fillAmount = 0;
            var slider = Child(canvas, "ScoreSlider");
            slider.AddComponent<Slider>();
            slider.AddComponent<ScoreBar>();
            // The notches get StarType 0, 1 and 2 in order, Notch1 taking the first star type.
            for (int i = 0; i < 3; i++) Child(slider, "Notch" + (i + 1)).AddComponent<ScoreBarNotch>().star = (StarType)i;

            var targets = Child(canvas, "Target");
            Text(targets, "Score").gameObject.AddComponent<TargetUI>();
            Text(targets, "Web").gameObject.AddComponent<WebUI>();
            Text(targets, "Ice").gameObject.AddComponent<IceUI>();
            Text(targets, "IceFire").gameObject.AddComponent<IceUI>();
            Text(targets, "Mission").gameObject.AddComponent<MissionUI>();
            var enemy = Child(targets, "Enemy");
            var enemyUI = enemy.AddComponent<EnemyUI>();
            enemyUI.positions = Positions(enemy);
            enemyUI._spider = Text(enemy, "Spider").gameObject;
            enemyUI._spider.AddComponent<SpiderUI>();
            enemyUI._frog = Text(enemy, "Frog").gameObject;
            enemyUI._frog.AddComponent<FrogUI>();
            enemyUI._penguine = Text(enemy, "Penguine").gameObject;
            enemyUI._penguine.AddComponent<PenguineUI>();
            // ui.target holds the six target objects in exactly this name order, each looked up
            // again under Target by name.
            ui.target = new[] { "Score", "Web", "Ice", "IceFire", "Mission", "Enemy" }.Select(n => targets.transform.Find(n).gameObject).ToArray();

            // The four in-game booster buttons, named X_<booster id>, with their owned counts.
            var types = new[] { 4, 3, 2, 10 };
            // Ids and buttons line up by index: slot 0 is X_4, slot 1 is X_3, slot 2 is X_2 and
            // slot 3 is X_10.
            ui.boosters = new GameObject[4];
            ui.numberBoosterObjects = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                var b = Button(canvas, "X_" + types[i]).gameObject;
                // b is declared inside the loop, so each listener hands over its own button.
                // GamePlayUI.main is read when the click happens, not when the listener is added.
                b.GetComponent<Button>().onClick.AddListener(() => GamePlayUI.main.OnClick_Booster(b));
                Image(b, "mask");
                ui.boosters[i] = b;
                ui.numberBoosterObjects[i] = Child(b, "Number");
                Text(ui.numberBoosterObjects[i], "Text");
            }
            ui.notifyBooster = Notify(canvas, "NotifyBooster");

            // The setting popup pauses the game; its Continue (or Escape) resumes, Home closes it and quits.
            var popup = Child(canvas, "Setting", false);
            popup.AddComponent<Animation>();
            var sgp = popup.AddComponent<SettingGamePlay>();
            popup.AddComponent<CPanel>();
            // The pause notice is a sibling of the popup under the canvas and also starts hidden.
            var pause = Child(canvas, "NotifyPause", false).AddComponent<NotifyPause>();
            pause.gameObject.AddComponent<Animation>();
            Text(pause.gameObject, "Text", "Paused");
            // The large button lives on the canvas, not in the popup, starts hidden and reaches
            // SettingGamePlay through largeBtn.
            sgp.largeBtn = Button(canvas, "LargeBtn").gameObject;
            sgp.largeBtn.SetActive(false);
            var us = server.AddComponent<UIServer>();
            // The setting button first toggles the popup, then reads its activeSelf after the
            // toggle, so the pause notice and UIServer's pause follow whether the popup is now
            // open.
            Button(canvas, "Btn_Setting", () =>
            {
                sgp.SetActive_OnClick();
                pause.SetActive(sgp.gameObject.activeSelf);
                us.SetPause(sgp.gameObject.activeSelf);
            });
            // Continue and Home both call SetActiveBtn on the popup before their own action.
            Button(popup, "Btn_Continue", () => { sgp.SetActiveBtn(); us.Continue_OnClick(); });
            Button(popup, "Btn_Home", () => { sgp.SetActiveBtn(); AssistantSetting.main.OnClick_Home(); });
            // Sound and music clicks go to AssistantSetting.main at click time, and the button
            // objects are kept in btnSound and btnMusic.
            setting.btnSound = Button(popup, "Btn_Sound", () => AssistantSetting.main.OnClick_Sound()).gameObject;
            setting.btnMusic = Button(popup, "Btn_Music", () => AssistantSetting.main.OnClick_Music()).gameObject;

            // The level reward popup (the short one follows a confirmed reward or a finished video).
            var normal = Child(canvas, "ShowRewardNormal", false).AddComponent<ShowRewardNormal>();
            // The short popup is built before ShowReward so that reward.showReward can point at
            // it.
            normal.gameObject.AddComponent<Animation>();
            normal.image = Image(normal.gameObject, "Image");
            normal.numberTextObject = Child(normal.gameObject, "Number");
            Text(normal.numberTextObject, "Text");
            var reward = Child(canvas, "ShowReward", false).AddComponent<ShowReward>();
            reward.gameObject.AddComponent<Animation>();
            reward.image = Image(reward.gameObject, "Image");
            reward.numberTextObject = Child(reward.gameObject, "Number");
            Text(reward.numberTextObject, "Text");
            reward.showReward = normal;
            // Both buttons on the reward popup call methods of the popup itself.
            Button(reward.gameObject, "Btn_Get", () => reward.SetActiveALittleBit());
            Button(reward.gameObject, "Btn_Close", () => reward.Close_Popup());

            var field = Root("FieldAssistant");
            field.AddComponent<FieldAssistant>();
            var session = Root("Session");
            // SessionAssistant gets the reward popup, and ControlAssistant and AnimationAssistant
            // share the Session object with it.
            session.AddComponent<SessionAssistant>().showReward = reward;
            session.AddComponent<ControlAssistant>();
            session.AddComponent<AnimationAssistant>();

            // The helpers append to pages. The list becomes us.pages only after they and the shop
            // have run, since ToArray copies the pages present at that point.
            GamePages(server, pages, us, reward);
            GameBoosters(canvas, server, pages);
            GameOverlay(canvas);
            // The map's shop, with a row on each booster, extra-move and hourglass popup.
            Shop(canvas, server, pages, ("MagicWizardPopup", "Wizard_3"), ("MagicWandPopup", "Wand_3"), ("MagicFreeMovePopup", "FreeMove_3"),
                ("MagicBroomPopup", "Broom_3"), ("ExtraMovePopup", "ExtraMove_5"), ("HourglassPopup", "Hourglass_1"));
            us.pages = pages.ToArray();
            // From here show appends this scene's board. Done then wakes every root built since
            // the last call.
            Commands.Board = Board;
            Done();
        }

        static void GamePages(GameObject server, List<UIServer.Page> pages, UIServer us, ShowReward reward)
        {
            // Each page is a CPanel under UIServer plus a Page entry whose only panel is itself,
            // since Kit.Page gets no panel list.
            GameObject Page(string name)
            {
                var p = Panel(server, name);
                pages.Add(Kit.Page(name));
                return p;
            }
            var win = Page("WinPopup");
            var ws = win.AddComponent<WinStar>();
            Text(win, "Type_");
            Text(win, "Point_");
            Child(win, "HeartEffect");
            ws.stars = new GameObject[3];
            // Position1 to Position3 become the stars' destinations and are made before the stars.
            ws.destinations = Positions(win);
            for (int i = 0; i < 3; i++)
            {
                // Each star starts hidden and carries StarMoveByPath.
                ws.stars[i] = Image(win, "star" + (i + 1), false).gameObject;
                ws.stars[i].AddComponent<StarMoveByPath>();
            }
            Button(win, "Btn_Next", () => us.Next_OnClick());
            Button(win, "Btn_Retry", () => us.Retry_OnClick());
            Button(win, "Btn_Close", () => us.Close_OnClickWinOrLose());

            var lose = Page("LosePopup");
            var lu = lose.AddComponent<LoseUI>();
            Text(lose, "Score_");
            lu.tittleObject = Child(lose, "Tittle");
            Text(lu.tittleObject, "Text");
            lu.tittleObject.AddComponent<TittleUI>();
            // Result gives each loss line a child named Text. The web, ice and mission lines also
            // get their Result script on the holder.
            lu.webObject = Result<ResultWeb>(lose, "ResultWeb");
            lu.iceObject = Result<ResultIce>(lose, "ResultIce");
            lu.missionObject = Result<ResultMission>(lose, "ResultMission");
            lu.enemyObject = Child(lose, "ResultEnemy");
            var re = lu.enemyObject.AddComponent<ResultEnemy>();
            re.positions = Positions(lu.enemyObject);
            // Passing Text as T adds no extra component, so the spider, frog and penguin lines are
            // plain holders with a Text child.
            re.spiderObject = Result<Text>(lu.enemyObject, "Spider");
            re.frogObject = Result<Text>(lu.enemyObject, "Frog");
            re.penguineObject = Result<Text>(lu.enemyObject, "Penguine");
            Button(lose, "Btn_Retry", () => us.RetryOnGame_OnClick());
            // Quit hides every page before quitting the game.
            Button(lose, "Btn_Quit", () => { us.HideAll(); us.QuitOnGame_OnClick(); });
            Button(lose, "Btn_Close", () => us.Close_OnClickWinOrLose());

            var move = Page("UseExtraMovePopup");
            Text(move, "Stock").gameObject.AddComponent<OutOfMoveUI>();
            var x5 = Button(move, "X_5").gameObject;
            // Each extra button passes its own object to UIServer, as the booster buttons do.
            x5.GetComponent<Button>().onClick.AddListener(() => us.OnClick_UseExtraMove(x5));
            Button(move, "Btn_Close", () => us.Close_OnClickExtra());
            var time = Page("UseExtraTimePopup");
            Text(time, "Stock").gameObject.AddComponent<OutOfTimeUI>();
            var x1 = Button(time, "X_1").gameObject;
            x1.GetComponent<Button>().onClick.AddListener(() => us.OnClick_UseExtraTime(x1));
            Button(time, "Btn_Close", () => us.Close_OnClickExtra());

            var video = Page("VideoPopupMove");
            // The move video button uses id 11, has no label Text and sends its result to the
            // shared reward popup.
            Video<RewardMoveAdsButton>(video, "Btn_Video", 11, null).showReward = reward;
            Button(video, "Btn_Close", () => us.Close_OnClickCancelVideo());
            // These pages only need a close button, and each close calls a different UIServer
            // method.
            Button(Page("VideoPopupTime"), "Btn_Close", () => us.Close_OnClickCancelVideo());
            Button(Page("ExtraMovePopup"), "Btn_Close", () => us.Close_OnClickBuyExtra());
            Button(Page("HourglassPopup"), "Btn_Close", () => us.Close_OnClickBuyExtra());
            Button(Page("WarningPopup"), "Btn_Close", () => us.HideAll());
            Button(Page("RateUsPopup"), "Btn_Close", () => us.HideCurrent());
        }

        /// <summary>
        /// The Text and the counter script T share one object, together with an Animation.
        /// </summary>
        static void Counter<T>(GameObject parent, string name) where T : Component
        {
            var t = Text(parent, name);
            t.gameObject.AddComponent<Animation>();
            t.gameObject.AddComponent<T>();
        }

        /// <summary>
        /// Makes a holder with a child Text named Text. T is added to the holder unless T is Text
        /// itself.
        /// </summary>
        static GameObject Result<T>(GameObject parent, string name) where T : Component
        {
            var go = Child(parent, name);
            Text(go, "Text");
            if (typeof(T) != typeof(Text)) go.AddComponent<T>();
            return go;
        }

        /// <summary>
        /// Always makes three children, Position1 to Position3, under the parent.
        /// </summary>
        static Transform[] Positions(GameObject parent)
        {
            var t = new Transform[3];
            for (int i = 0; i < 3; i++) t[i] = Child(parent, "Position" + (i + 1)).transform;
            return t;
        }

        static NotifyUI Notify(GameObject parent, string name)
        {
            // A notice starts hidden, with title and text Texts and an Icons holder containing the
            // target and mode images.
            var n = Child(parent, name, false).AddComponent<NotifyUI>();
            n.gameObject.AddComponent<Animation>();
            n.tittleObject = Text(n.gameObject, "Tittle").gameObject;
            n.textObject = Text(n.gameObject, "Text").gameObject;
            n.icons = Child(n.gameObject, "Icons");
            Image(n.icons, "target");
            Image(n.icons, "mode");
            return n;
        }

        // The prefabs: each piece is a Chip with its own script; effects clear themselves away.
        static void GamePrefabs(ContainAssistant ca)
        {
            // This local Prefab hides the editor's Prefab of the same name. Each prefab here gets
            // a SpriteRenderer, then the listed components in order, before Engine.MakePrefab.
            GameObject Prefab(string name, params Type[] parts)
            {
                var go = new GameObject(name);
                go.AddComponent<SpriteRenderer>();
                foreach (var p in parts) go.AddComponent(p);
                return Engine.MakePrefab(go);
            }
            GameObject Effect(string name)
            {
                return Prefab(name, typeof(ParticleSystem), typeof(ParticleEffect));
            }
            GameObject Enemy<T>(string name) where T : Enemy
            {
                // An enemy carries a child Ticker with TextMeshPro, which its Chip keeps in
                // ticker.
                var go = Prefab(name, typeof(Chip), typeof(T), typeof(Animation));
                var ticker = new GameObject("Ticker");
                ticker.transform.SetParent(go.transform, false);
                ticker.AddComponent<TMPro.TextMeshPro>();
                go.GetComponent<Chip>().ticker = ticker;
                return go;
            }
            GameObject Mix<T>(string name, Powerup target = Powerup.FireBomb) where T : BombMixEffect
            {
                var go = Prefab(name, typeof(Chip), typeof(Animation), typeof(ParticleControl), typeof(T));
                // The effect holds the cell as a piece of no colour.
                go.GetComponent<Chip>().id = -1;
                // With chipType Mix, no case in Piece matches, so show draws these effects as M.
                go.GetComponent<Chip>().chipType = "Mix";
                // targetBomb is set only when T has a public field of that name. It defaults to
                // FireBomb, and only the crystal-book mix is given CrystalBomb.
                var f = typeof(T).GetField("targetBomb");
                if (f != null) f.SetValue(go.GetComponent<T>(), target);
                return go;
            }

            // Kinds that ContainAssistant takes as arrays get one-element arrays; the book bomb is
            // a single prefab.
            ca.chipSimplePref = new[] { Prefab("SimpleChip", typeof(Chip), typeof(SimpleChip)) };
            ca.fireBombPref = new[] { Prefab("FireBomb", typeof(Chip), typeof(FireBomb), typeof(Animation)) };
            ca.crystalBombPref = new[] { Prefab("CrystalBomb", typeof(Chip), typeof(CrystalBomb), typeof(Animation), typeof(ParticleControl)) };
            ca.bookBombPref = Prefab("BookBomb", typeof(Chip), typeof(BookBomb), typeof(Animation));
            // The enemy prefab order is spider, frog, penguin.
            ca.enemyPref = new[] { Enemy<Spider>("Spider"), Enemy<Frog>("Frog"), Enemy<Penguine>("Penguine") };
            ca.items = new[] { Prefab("Bottle", typeof(Chip), typeof(Bottle), typeof(Animation)), BatPrefab() };
            var crystals = Mix<CrystalCrystalMixEffect>("CrystalCrystalMixEffect");
            // The crystal-crystal effect needs Core and CoreVer children, added after Mix made its
            // prefab.
            var cc = crystals.GetComponent<CrystalCrystalMixEffect>();
            cc.core = new GameObject("Core");
            cc.core.transform.SetParent(crystals.transform, false);
            cc.coreVer = new GameObject("CoreVer");
            cc.coreVer.transform.SetParent(crystals.transform, false);
            ca.mixEffectPref = new[]
            {
                Mix<ColorMixEffect>("ColorMixEffect"), Mix<FireCrystalMixEffect>("FireCrystalMixEffect"), crystals,
                Mix<FireBookMixEffect>("FireBookMixEffect"), Mix<CrystalBookMixEffect>("CrystalBookMixEffect", Powerup.CrystalBomb),
                Mix<BookBookMixEffect>("BookBookMixEffect")
            };
            // BlackHoleBookBook is added after MakePrefab. It gets Hole and Book children, and
            // Book carries a SkeletonAnimation.
            var hole = Prefab("BlackHole");
            var bh = hole.AddComponent<BlackHoleBookBook>();
            bh.hole = new GameObject("Hole");
            bh.hole.transform.SetParent(hole.transform, false);
            bh.book = new GameObject("Book");
            bh.book.transform.SetParent(hole.transform, false);
            bh.book.AddComponent<Spine.Unity.SkeletonAnimation>();
            // Three particle effects and then the black hole, in that order.
            ca.effects = new[] { Effect("SimpleBombCrush"), Effect("CrystalBump"), Effect("StarCrush"), hole };
            // The combo banners ShowEmotional puts up.
            ca.EffectPref = new[] { "FireCrystal", "CrystalCrystal", "FireBook", "CrystalBook", "BookBook" }.Select(n => Prefab(n)).ToArray();
        }

        /// <summary>
        /// The bat has three flight paths, each with waypoints 1 to 4, and three hidden birds. Bird
        /// i follows path i through BirdFlyFollowPath.
        /// </summary>
        static GameObject BatPrefab()
        {
            // Unlike the local Prefab in GamePrefabs, this builds a MeshRenderer and collider, not
            // a SpriteRenderer.
            var go = new GameObject("Bat");
            go.AddComponent<MeshRenderer>();
            go.AddComponent<BoxCollider2D>();
            var bat = go.AddComponent<Bat>();
            bat.Item = Child(go, "Item");
            bat.childBat = new GameObject[3];
            bat.parent = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                bat.parent[i] = Child(go, "Path" + i);
                for (int p = 1; p <= 4; p++) Child(bat.parent[i], p.ToString());
                bat.childBat[i] = Child(go, "Bird" + i, false);
                bat.childBat[i].AddComponent<Spine.Unity.SkeletonAnimation>();
                bat.childBat[i].AddComponent<BirdFlyFollowPath>().parent = bat.parent[i].transform;
            }
            return Engine.MakePrefab(go);
        }

        // The board for `show`: one cell per slot, top row first. A colour chip is its colour 0-5;
        // F fire, C crystal, B book, M a mix at work, S spider, G frog, P penguin, U bottle,
        // # block, . empty, x no slot, | pass-through; a w or i after the cell marks web or ice.
        static string Board()
        {
            // No board section is written while FieldAssistant.main or its field is missing.
            var fa = FieldAssistant.main;
            if (!fa || fa.field == null) return "";
            var sb = new StringBuilder("board:\n");
            // y runs from height-1 down to 0 so the top row prints first, and x runs left to
            // right.
            for (int y = fa.field.height - 1; y >= 0; y--)
            {
                for (int x = 0; x < fa.field.width; x++)
                {
                    var s = fa.GetSlot(x, y);
                    // Slot code 1 prints x and code 2 prints |; any other code asks Piece about
                    // the slot's contents.
                    string cell = fa.field.slots[x, y] == 1 ? "x" : fa.field.slots[x, y] == 2 ? "|" : Piece(s);
                    // After the cell comes i for ice, else w when the slot has a child named
                    // Web_<x>x<y>, else a space, then a separating space. A row holding a colour-3
                    // chip and an iced fire bomb prints '3  Fi '.
                    sb.Append(cell).Append(s && s.GetIce() ? "i" : s && s.transform.Find("Web_" + x + "x" + y) ? "w" : " ").Append(' ');
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }

        static string Piece(Slot s)
        {
            // Blocks are checked first, so a blocked slot shows # whatever chip it holds.
            if (s.GetBlockByItem()) return "#";
            var c = s.GetChip();
            if (!c) return ".";
            switch (c.chipType)
            {
                // A simple chip prints its id.
                case "SimpleChip": return c.id.ToString();
                case "FireBomb": return "F";
                case "CrystalBomb": return "C";
                case "BookBomb": return "B";
                case "Bottle": return "U";
                // An enemy prints S with a Spider, G with a Frog and P otherwise.
                case "Enemy": return c.GetComponent<Spider>() ? "S" : c.GetComponent<Frog>() ? "G" : "P";
            }
            // Any other chipType, Mix included, prints M.
            return "M";
        }
    }
}
