/*
 * Starts the game against a full server document built from a format string and checks the top bar
 * overlay. The checks cover resource labels, xp within its level, buttons that follow the window
 * stack, the settings provider, the announcement banner, the download blocker and download error
 * text. Tests change what the server returns by serving a new document and then reconnecting a hub
 * manager. Dispose clears the static button bindings and resets StandInEngine so that neither
 * leaks into the next test.
 */
using System;
using System.Collections.Generic;
using EB.Sparx;
using SOLTALIX.UI.SystemMessage;
using SOLTALIX.UI.TopBar;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TopBarTests : IDisposable
    {
        /// <summary>
        /// Path prefix of the overlay under the UI root, used with TestGame.Find for every top bar
        /// element.
        /// </summary>
        const string Bar = "FuseOverlay/FuseTopBarOverlay/";

        // {0}: xp, {1}/{2}: the xp level's thresholds, {3}: gold.
        const string Server = """
            {{ "login": {{ "serverTag": "qa-7", "user": {{ "id": 4242, "name": "Bumblebee" }},
                "auth": {{ "name": "Bee", "authenticator": {{ "name": "device", "quality": "Guest" }} }} }},
              "tuning": {{ "displayServerLabel": true, "systemMessageDuration": 2, "systemMessagePollingInterval": 1 }},
              "resources": {{ "types": [ {{ "name": "gold", "amount": {3} }}, {{ "name": "energy", "amount": 30, "max": 50 }}, {{ "name": "xp", "amount": {0} }} ] }},
              "levelRewards": {{ "types": [ {{ "name": "xp", "previousThreshold": {1}, "nextThreshold": {2} }} ] }},
              "odr": {{ "dataVersion": "0.9.0" }},
              "invites": {{ "privacy": {{ "friend_join": {{ "inv": false }} }} }},
              "link": {{ "name": "Bee", "authenticator": {{ "name": "google", "quality": "Verified" }} }},
              "supportUrl": "https://support.example", "benchmark": {{}},
              "announcements": [ "First", "Second" ] }}
            """;

        /// <summary>
        /// With the defaults, xp is 1200 within a level that runs from 1000 to 1500, so the bar
        /// shows 200/500.
        /// </summary>
        static string Document(int xp = 1200, int previous = 1000, int next = 1500, int gold = 1500)
        {
            return string.Format(Server, xp, previous, next, gold);
        }

        static string Text(string path)
        {
            return TestGame.Find(path).GetComponent<UILabel>().text;
        }

        public void Dispose()
        {
            // The bindings are static and one test sets them before Start. Clearing them stops
            // other tests from getting its store button.
            FuseTopBarOverlay.Binding.dataBindings = null;
            StandInEngine.Reset();
        }

        [Fact]
        public void TopBarShowsTheServersResourcesAndTheirChanges()
        {
            TestGame.Start(Document());

            Assert.Equal("1500", Text(Bar + "Resources/Gold/Amount"));
            Assert.Equal("30/50", Text(Bar + "Resources/Energy/Amount"));
            // 1200 - 1000 = 200 into the level, out of 1500 - 1000 = 500 for the level.
            Assert.Equal("200/500", Text(Bar + "Resources/XP/Amount"));
            // The server serves another data version than this build's: the tag shows red.
            Assert.Equal("[FF0000]qa-7", Text(Bar + "ServerLabel"));

            TestGame.Serve(Document(gold: 1750));
            // Only the resources manager reconnects and picks up the new document. The label then
            // follows without any frame being run.
            Hub.Instance.ResourcesManager.Connect();
            Assert.Equal("1750", Text(Bar + "Resources/Gold/Amount"));
        }

        [Fact]
        public void XpStaysWithinTheLevelAfterALevelChange()
        {
            TestGame.Start(Document());
            // The model is created and initialised before the reconnects so that it receives their
            // changes.
            var model = new TopBarModel();
            model.Init();

            TestGame.Serve(Document(xp: 1600, previous: 1500, next: 2100));
            Hub.Instance.ResourcesManager.Connect();
            Hub.Instance.LevelRewardsManager.Connect();

            // After the level change the amount is 1600 - 1500 = 100 and the maximum is 2100 -
            // 1500 = 600.
            Assert.Equal(100, model.GetResourceAmount("xp"));
            Assert.Equal(600, model.GetResourceMax("xp"));
            Assert.Equal("100/600", Text(Bar + "Resources/XP/Amount"));
        }

        [Fact]
        public void XpThatTheFirstFillLacksShowsWhenItArrives()
        {
            // Neither the resources nor the level data name xp at the start.
            TestGame.Start(Document().Replace(", { \"name\": \"xp\", \"amount\": 1200 }", "").Replace("\"levelRewards\"", "\"noLevelRewards\""));

            TestGame.Serve(Document());
            Hub.Instance.ResourcesManager.Connect();
            // Only resources reconnect here, and the level data were absent at the start. The
            // label therefore shows the bare 1200 with no maximum.
            Assert.Equal("1200", Text(Bar + "Resources/XP/Amount"));
        }

        [Fact]
        public void OverlayButtonsFollowTheWindowStack()
        {
            bool clicked = false, locked = false;
            // Set before Start so the overlay has the store binding when it builds its buttons.
            // lockedCheck reads the local flag so the test can lock the button later.
            FuseTopBarOverlay.Binding.dataBindings = new List<SOLTALIX.UI.DataBinding.Button>
            {
                new SOLTALIX.UI.DataBinding.Button { buttonId = "store", OnClick = go => clicked = true, lockedCheck = () => locked }
            };
            TestGame.Start(Document());
            var back = TestGame.Find(Bar + "BackButton").GetComponent<UIButton>();
            // With no screen on the stack, the back button starts disabled.
            Assert.False(back.isEnabled);

            TestGame.Touch(Bar + "StoreButton");
            Assert.True(clicked);

            locked = true;
            // The payments button opens the payouts screen. The store button's lock is shown by
            // then, so lockedCheck is read again at that point.
            TestGame.Touch(Bar + "PaymentsButton");
            var payouts = WindowManager.Instance.Peek(RobotsWindowLayer.Screen);
            Assert.Equal("FusePayoutsScreen", payouts.name);
            Assert.True(back.isEnabled);
            Assert.True(TestGame.Find(Bar + "StoreButton/Lock").activeSelf);

            // Already open: a second tap opens no second copy.
            TestGame.Touch(Bar + "PaymentsButton");
            Assert.Same(payouts, WindowManager.Instance.Peek(RobotsWindowLayer.Screen));

            TestGame.Touch(Bar + "BackButton");
            // Back pops the screen, disables itself again and leaves the overlay layer open.
            Assert.Null(WindowManager.Instance.Peek(RobotsWindowLayer.Screen));
            Assert.False(back.isEnabled);
            Assert.NotNull(WindowManager.Instance.Peek(FuseWindowLayer.Overlay));
        }

        [Fact]
        public void SettingsShowTheAccountSoundChatAndPrivacy()
        {
            TestGame.Start(Document());
            var settings = InterfaceInjector.Get<ISettingsScreenDataProvider>();

            // Before any account is linked, the user name is the sign-in text key.
            Assert.Equal("ID_SERVER_LOGIN_SIGN_IN", settings.GetUserName());
            // Not signed in to Play Games (this device has no Play services): the leaderboard
            // button links a Google account instead.
            Assert.False(settings.IsLoggedInGoogle());
            // Showing the leaderboard while not signed in links an account, after which IsLoggedIn
            // is true and the name key changes.
            settings.ShowLeaderboardUI();
            Assert.True(settings.IsLoggedIn());
            Assert.Equal("ID_UI_SERVER_ACCOUNT_DESC", settings.GetUserName());

            settings.MusicVol = 0.25f;
            // The setter writes through to the profile. The untouched sfx volume is 1.
            Assert.Equal(0.25f, Profile.Instance.MusicVol);
            Assert.Equal(1f, settings.SfxVol);

            // Turning alliance chat off leaves global chat on. It is turned back on afterwards.
            settings.SetAllianceChatEnabled(false);
            Assert.False(settings.IsAllianceChatEnabled());
            Assert.True(settings.IsGlobalChatEnabled());
            settings.SetAllianceChatEnabled(true);

            // Starts false because the document's privacy entry sets friend_join's inv to false.
            Assert.False(settings.AreFriendRequestsEnabled());
            settings.SetFriendRequestsEnabled(true);
            Assert.True(settings.AreFriendRequestsEnabled());
            Assert.False(BusyBlockerManager.Instance.IsBlocked);

            // The support address is offered before login.
            new Hub(new Config());
            string url = null;
            // The callback gets an error and an address. Only the address is checked.
            settings.GetSupportUrl((error, address) => url = address);
            Assert.Equal("https://support.example", url);
        }

        [Fact]
        public void BannerShowsEachAnnouncementThenMinimizesAndTakesTouches()
        {
            TestGame.Start(Document());
            var banner = TestGame.Find(Bar + "SystemMessage").GetComponent<SystemMessagePresentation>();
            var container = TestGame.Find(Bar + "SystemMessage/DisplayContainer").transform;
            const string label = Bar + "SystemMessage/DisplayContainer/Contents/SystemMessageLabel";

            // Tuning shows each message for 2 seconds and polls every 1 second. After one second
            // the first announcement is up.
            StandInEngine.RunFor(1f);
            Assert.Equal(SystemMessagePresentation.MessageDisplayState.ShowingMessage, banner.DisplayState);
            Assert.Equal("First", Text(label));
            StandInEngine.RunFor(4f);
            Assert.Equal("Second", Text(label));
            StandInEngine.RunFor(3f);
            Assert.Equal(SystemMessagePresentation.MessageDisplayState.Minimized, banner.DisplayState);
            // Once minimized, the display container sits at y = -40. When expanded it moves to -2.
            Assert.Equal(-40f, container.localPosition.y);

            // A touch brings the minimized banner back, the next expands it.
            TestGame.Touch(Bar + "SystemMessage/DisplayContainer/Background");
            Assert.Equal(SystemMessagePresentation.MessageDisplayState.ShowingMessage, banner.DisplayState);
            TestGame.Touch(Bar + "SystemMessage/DisplayContainer/Background");
            Assert.Equal(-2f, container.localPosition.y);

            // Touching the server label minimizes the banner again.
            TestGame.Touch(Bar + "ServerLabel");
            Assert.Equal(SystemMessagePresentation.MessageDisplayState.Minimized, banner.DisplayState);
        }

        /// <summary>
        /// Fills the caller's list with Items, emptying the list first so that nothing from an
        /// earlier call is left in it.
        /// </summary>
        class Announcements : ISystemMessageModel
        {
            public List<string> Items = new List<string>();

            public void GetAnnouncements(ref List<string> announcements)
            {
                announcements.Clear();
                announcements.AddRange(Items);
            }
        }

        [Fact]
        public void ASetShownAfterTheBannerHidWhileShowingIsShownInFullBeforeItMinimizes()
        {
            TestGame.Start(Document());
            var banner = TestGame.Find(Bar + "SystemMessage").GetComponent<SystemMessagePresentation>();
            const string label = Bar + "SystemMessage/DisplayContainer/Contents/SystemMessageLabel";
            var model = new Announcements();
            StandInEngine.RunFor(5f);
            Assert.Equal("Second", Text(label));

            // The list is emptied while "Second" shows, so the banner hides; then a new set comes.
            banner.Model = model;
            banner.SetData();
            StandInEngine.RunFor(4f);
            Assert.Equal(SystemMessagePresentation.MessageDisplayState.Hidden, banner.DisplayState);
            model.Items.AddRange(new[] { "One", "Two", "Three" });
            banner.SetData();
            var shown = new List<string>();
            // Records the label text each time the banner enters ShowingMessage, so the test can
            // check that every new item was shown before it minimized.
            banner.OnDisplayStateChanged = state => { if (state == SystemMessagePresentation.MessageDisplayState.ShowingMessage) shown.Add(Text(label)); };
            StandInEngine.RunFor(15f);
            Assert.Equal(SystemMessagePresentation.MessageDisplayState.Minimized, banner.DisplayState);
            foreach (string text in model.Items)
            {
                Assert.Contains(text, shown);
            }
        }

        [Fact]
        public void DownloadBlockerOverALoadingScreenTakesOverItsSpinner()
        {
            TestGame.Start(Document());
            WindowManager.Instance.Open(FuseWindowLayer.Loading, "LoadingScreen");
            StandInEngine.RunFor(0.5f);
            // The blocker is added over the loading screen, which was opened half a second before
            // and whose spinner is already turning.
            var blocker = TestGame.AddToUi<SOLTALIX.UI.FuseODRBlocker.TformODRBlockerPresentation>("UI/FuseODRBlocker/TformODRBlocker").transform;
            StandInEngine.RunFrames(2);
            var loadingSpinner = TestGame.Find("Loading/LoadingScreen/LoadingSpinner");
            Assert.True(blocker.Find("Background").gameObject.activeSelf);

            var download = new DefaultODRListener.ODRInfo { name = "arena", required = true };
            // A required download hides the blocker's background and the loading screen's spinner,
            // and starts the blocker's own spinner.
            Hub.Instance.ODRManager.Listener.OnDownloadStarted(download);
            StandInEngine.RunFrame();

            Assert.False(blocker.Find("Background").gameObject.activeSelf);
            Assert.True(blocker.Find("Required").gameObject.activeSelf);
            Assert.False(loadingSpinner.activeSelf);
            float loading = loadingSpinner.GetComponent<UITransition>().GetTransition("SPIN").Progress;
            var spin = blocker.Find("LoadingSpinner").GetComponent<UITransition>().GetTransition("SPIN");
            Assert.True(spin.IsPlaying);
            // The blocker's spin carries on from the loading spinner's progress, within 0.02,
            // instead of starting from zero.
            Assert.InRange(spin.Progress, loading, loading + 0.02f);

            // Finishing the download hides the Required panel and shows the loading screen's
            // spinner again.
            Hub.Instance.ODRManager.Listener.OnDownloadFinished(download);
            StandInEngine.RunFrame();
            Assert.True(loadingSpinner.activeSelf);
            Assert.False(blocker.Find("Required").gameObject.activeSelf);
        }

        [Fact]
        public void DownloadErrorsNameTheSpaceNeededOrTheGenericError()
        {
            var handler = new TformODRErrorHandler();
            string title, body;

            // A disk-space error carries a byte count, and the body names the space to free in MB.
            handler.LocalizeError(new ODRAllWadsError(ODRErrorDetails.ODRError.ODRError_AllWadsDiskSpace, 1048576), out title, out body);
            Assert.Equal("Not enough space", title);
            Assert.Equal("Free 2 MB on your device to download the game's content.", body);

            // Any other error code gives the generic title and body.
            handler.LocalizeError(new ODRErrorDetails(ODRErrorDetails.ODRError.ODRError_Unknown), out title, out body);
            Assert.Equal("Error", title);
            Assert.Equal("Something went wrong. Please try again.", body);
        }
    }
}
