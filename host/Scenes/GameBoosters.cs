// The Game scene's booster part: the counters on the booster buttons, BoosterSupport and its cursor
// objects, the booster shop popups, the Field page, the tutorial objects and the reward's video button.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        static partial void GameBoosters(GameObject canvas, GameObject server, List<UIServer.Page> pages)
        {
            // The counters follow each use: the button carries its UpdateNumber observer.
            BoosterCounter<UpdateNumberWizard>(canvas, "X_4");
            BoosterCounter<UpdateNumberWand>(canvas, "X_3");
            BoosterCounter<UpdateNumberFreeMove>(canvas, "X_2");
            BoosterCounter<UpdateNumberBroom>(canvas, "X_10");

            var support = Root("BoosterSupport").AddComponent<BoosterSupport>();
            support.mouseLook = Child(support.gameObject, "MouseLook");
            support.mouseLook.AddComponent<SpriteRenderer>();
            support.mouseLook.AddComponent<MouseFollow>();
            support.wizardObject = Child(support.gameObject, "Wizard");
            support.wizardObject.AddComponent<SpriteRenderer>();
            support.wizardObject.transform.localPosition = new Vector3(-10, 0, 0);
            support.broomObject = Child(support.gameObject, "Broom");
            support.broomObject.AddComponent<Animation>();
            support.freemoveObject = Child(support.gameObject, "FreeMove");
            support.freemoveObject.AddComponent<Animation>();

            // Shop popups for a booster the player has none of; closing them disarms the button.
            foreach (var name in new[] { "MagicWizardPopup", "MagicWandPopup", "MagicFreeMovePopup", "MagicBroomPopup" })
            {
                Button(Panel(server, name), "Btn_Close", () => GamePlayUI.main.CancelBooster());
                pages.Add(Page(name));
            }
            Panel(server, "BoosterFinger").AddComponent<BoosterFinger>();
            pages.Add(Page("BoosterFinger"));
            Panel(server, "BoosterSwitch").AddComponent<BoosterSwitch>();
            pages.Add(Page("BoosterSwitch"));
            // The board with no popup over it.
            pages.Add(Page("Field"));
            Child(canvas, "BoosterList").AddComponent<BoosterList>();
            Text(canvas, "Instruction").gameObject.AddComponent<InstructionUI>();

            var tutorial = Root("Tutorial").AddComponent<Tutorial>();
            tutorial.HandObject = Child(tutorial.gameObject, "Hand");
            tutorial.HandObject.AddComponent<SpriteRenderer>();
            tutorial.HandObject.AddComponent<Animation>();
            var ut = Child(canvas, "UITutorial").AddComponent<UITutorial>();
            ut.text = Text(ut.gameObject, "Text");
            // Named as the steps' methodStr values.
            ut.useWizard = Button(ut.gameObject, "UseWizard", () => ut.UseWizard()).gameObject;
            ut.useWand = Button(ut.gameObject, "UseWand", () => ut.UseWand()).gameObject;
            ut.useFreeMove = Button(ut.gameObject, "UseFreeMove", () => ut.UseFreeMove()).gameObject;
            ut.useBroom = Button(ut.gameObject, "UseBroom", () => ut.UseBroom()).gameObject;
            ut.message = Text(ut.gameObject, "Message", "Tap to continue").gameObject;
            ut.HandObject = tutorial.HandObject;
            Button(ut.gameObject, "Btn_Skip", () => tutorial.Skip_OnClick());
            tutorial.uiTutorial = ut;

            // The reward popup can also be confirmed by watching a video.
            var reward = canvas.GetComponentInChildren<ShowReward>(true);
            tutorial.showReward = reward;
            Video<RewardSpecialAdsButton>(reward.gameObject, "Btn_Video", 12, null).showreward = reward;
        }

        static void BoosterCounter<T>(GameObject canvas, string button) where T : NumberBoosterUI
        {
            var b = canvas.transform.Find(button).gameObject;
            b.AddComponent<T>().label = b.transform.Find("Number").gameObject;
        }
    }
}
