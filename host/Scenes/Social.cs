// Facebook, the game server's leaderboard and the cross-promotion feed. Title: FB_Controller (its button is the
// title's Btn_FB, with FBButton and its coin badge), the top-three widget LeaderboardUI, the Leaderboard page's
// Ranks and LeaderboardFB, FBFailedPopup, CC_Sale and MoreGameButton. Menu: FB_Controller, the invite page
// "Friends", FBPopup (UIFB), FBFailedPopup, JalvarexPush with PushGamePopup. The feed URL is pointed at Feed
// (--feed), by default at nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        public const string FeedUrl = "http://moregames.example/more_game/files/android.xml";
        public static string Feed = "";

        /// <summary>
        /// Btn_FB is looked up with transform.Find rather than created, so it must already exist
        /// under canvas, or .gameObject is read on null.
        /// </summary>
        static partial void TitleSocial(GameObject canvas, GameObject server, List<UIServer.Page> pages)
        {
            var btn = canvas.transform.Find("Btn_FB").gameObject;
            btn.AddComponent<FBButton>().moneyObject = Text(btn, "Money", "+100").gameObject;
            // The title passes its Facebook button to the controller; the menu scene has no such
            // button and passes null.
            var fb = Controller(canvas, btn);

            var widget = Child(canvas, "LeaderboardUI").AddComponent<LeaderboardUI>();
            widget.theFirstState = Child(widget.gameObject, "FirstState");
            widget.disconnectedState = Child(widget.gameObject, "Disconnected");
            Button(widget.disconnectedState, "Btn_LBConnect", () => widget.OnClick_FB_Leaderboard(), "Connect");
            widget.connectingState = Child(widget.gameObject, "Connecting");
            // The three images are built in order, so LB_Image[0] is Top1 and LB_Image[2] is Top3.
            widget.LB_Image = new[] { 1, 2, 3 }.Select(i => Image(widget.connectingState, "Top" + i)).ToArray();

            // Leaderboard is looked up, not created, so it must already exist under server.
            var panel = server.transform.Find("Leaderboard").gameObject;
            var ranks = panel.AddComponent<Ranks>();
            ranks.loginObj = Child(panel, "Login");
            Button(ranks.loginObj, "Btn_LBLogin", () => fb.OnClick_FB(), "Log in with Facebook");
            ranks.paneObj = Child(panel, "Pane");
            ranks.parent = Child(ranks.paneObj, "Rows").transform;
            ranks.loading = Child(panel, "Loading");
            ranks.frameAvatars = Frames("frame_avatar");
            ranks.frameOrders = Frames("frame_order");
            ranks.prefFriends = RankRow();
            var me = ranks.myObject = Child(ranks.paneObj, "MyRank", false);
            Image(me, "Avatar");
            foreach (var n in new[] { "Name", "Order", "Text" }) Text(me, n);
            // LeaderboardFB gets the same row prefab, Rows parent and loading object as Ranks, so
            // both fill one list.
            var lfb = panel.AddComponent<LeaderboardFB>();
            lfb.prefFriends = ranks.prefFriends;
            lfb.parent = ranks.parent;
            lfb.loading = ranks.loading;

            // This adds the FBFailedPopup page after the Leaderboard wiring.
            FailedPopup(server, pages);
            Child(canvas, "CC_Sale").AddComponent<CC_Sale>();
            Button(canvas, "Btn_MoreGame").gameObject.AddComponent<MoreGameButton>();
            WWW.RedirectPrefix(FeedUrl, Feed);
        }

        static partial void MenuSocial(GameObject canvas, GameObject server, List<UIServer.Page> pages)
        {
            // The controller is built only for its avatar and Facebook state; the returned object
            // is not kept.
            Controller(canvas, null);
            Button(canvas, "Btn_Invite", () => UIServer.main.ShowInviteFB());

            var friends = Panel(server, "Friends");
            var invite = friends.AddComponent<InviteFriends>();
            invite.parent = Child(friends, "List").transform;
            invite.prefFriends = FriendRow();
            var all = Child(friends, "SelectAll").AddComponent<Toggle>();
            // The listener ignores the new value and passes the toggle's own object.
            all.onValueChanged.AddListener(on => invite.OnClick_SelectAll(all.gameObject));
            // Setting isOn to a new value raises onValueChanged, so a press on this Button reaches
            // OnClick_SelectAll through the toggle.
            all.gameObject.AddComponent<Button>().onClick.AddListener(() => all.isOn = !all.isOn);
            Button(friends, "Btn_Send", () => invite.OnClick_Sent(), "Send");

            var login = Panel(server, "FBPopup");
            var uifb = login.AddComponent<UIFB>();
            Button(login, "Btn_FBOK", () => UIServer.main.OKFBPopup());
            Button(login, "Btn_FBDontShow", () => uifb.OnClick_DontShow());
            Button(login, "Btn_FBClose", () => uifb.OnClick_Close());

            var popup = Panel(server, "PushGamePopup");
            var push = Child(canvas, "JalvarexPush").AddComponent<JalvarexPush>();
            push.panelPush = popup;
            push.icon = Image(popup, "Icon");
            push.Gamename = Text(popup, "GameName");
            Button(popup, "Btn_Download", () => push.download(), "Download");
            Button(popup, "Btn_PushClose", () => UIServer.main.HideCurrent());
            // These three pages are appended in this order, and FailedPopup then adds
            // FBFailedPopup after them.
            pages.AddRange(new[] { Page("Friends"), Page("FBPopup"), Page("PushGamePopup") });
            FailedPopup(server, pages);
            WWW.RedirectPrefix(FeedUrl, Feed);
        }

        static FB_Controller Controller(GameObject canvas, GameObject button)
        {
            var fb = Child(canvas, "FB_Controller").AddComponent<FB_Controller>();
            // Resources.Load returns null when no sprite sits at that path.
            fb.DefaultAvt = Resources.Load<Sprite>("Sprite/avatar");
            fb.facebookBtn = button;
            return fb;
        }

        static void FailedPopup(GameObject server, List<UIServer.Page> pages)
        {
            // The OK button hides every page, not only this popup.
            Button(Panel(server, "FBFailedPopup"), "Btn_FailedOK", () => UIServer.main.HideAll(), "OK");
            pages.Add(Page("FBFailedPopup"));
        }

        /// <summary>
        /// Loads name1 to name4, so Frames("frame_avatar") gives Sprite/frame_avatar1 to
        /// Sprite/frame_avatar4; a missing one leaves null in its slot.
        /// </summary>
        static Sprite[] Frames(string name) => new[] { 1, 2, 3, 4 }.Select(i => Resources.Load<Sprite>("Sprite/" + name + i)).ToArray();

        // A leaderboard row: Avatar and Name hold their image and text in a child, Order/OrderNormal a text child.
        static GameObject RankRow()
        {
            // The row is built once and turned into a prefab, which Ranks and LeaderboardFB share.
            var row = new GameObject("RankRow");
            Image(Child(row, "Avatar"), "Picture");
            Text(Child(row, "Name"), "Text");
            Text(row, "Text");
            // Order and OrderNormal are images, each holding a "Text" child.
            foreach (var n in new[] { "Order", "OrderNormal" }) Text(Image(row, n).gameObject, "Text");
            Image(row, "Frame");
            return Engine.MakePrefab(row);
        }

        // A friend row: a toggle, on at first; a press tells FriendUI before the toggle flips.
        static GameObject FriendRow()
        {
            var row = new GameObject("FriendRow");
            row.AddComponent<Toggle>();
            row.AddComponent<FriendUI>();
            Image(row, "Avatar");
            Text(row, "Name");
            // The lookup asks only for non-public static methods, so PickFriend must stay private
            // or internal and static, or GetMethod returns null and CreateDelegate throws; nameof
            // keeps the name in step.
            var pick = typeof(Scenes).GetMethod(nameof(PickFriend), BindingFlags.NonPublic | BindingFlags.Static);
            // CreateDelegate binds row to PickFriend's only parameter, which lets the
            // parameterless UnityAction call PickFriend(row).
            row.AddComponent<Button>().onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), row, pick));
            return Engine.MakePrefab(row);
        }

        static void PickFriend(GameObject row)
        {
            row.GetComponent<FriendUI>().OnClick_Check(row);
            var toggle = row.GetComponent<Toggle>();
            // The flip comes after OnClick_Check, so that call still sees the toggle as it was
            // before the press.
            toggle.isOn = !toggle.isOn;
        }
    }
}
