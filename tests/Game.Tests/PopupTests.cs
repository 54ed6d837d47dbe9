/*
 * Drives popup windows and HUD widgets in a started TestGame. Windows are opened through
 * WindowManager or BotBadgeLegend, and StandInEngine.RunFor advances time so open and close
 * transitions finish. Results are then read back by scene path, from the window stack and from
 * rendered labels. TestGame.Start runs in the constructor and StandInEngine.Reset runs in Dispose,
 * so they bracket every test.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PopupTests : IDisposable
    {
        public PopupTests()
        {
            TestGame.Start();
        }

        public void Dispose()
        {
            StandInEngine.Reset();
        }

        static UILabel Label(string path)
        {
            // Finds the object by a slash-separated scene path that starts at the layer's root
            // object, such as RobotsPopup or FusePopup, and reads its UILabel.
            return TestGame.Find(path).GetComponent<UILabel>();
        }

        [Fact]
        public void BotBadgeLegendOpensTheLegendAndClosesOnTouch()
        {
            bool called = false;
            BotBadgeLegend.Open(() => called = true);
            // One second lets the open transition finish, so the window state reads OPEN.
            StandInEngine.RunFor(1f);

            var info = WindowManager.Instance.Peek(RobotsWindowLayer.Popup);
            Assert.Equal("TemplatePopup", info.name);
            Assert.Equal(Window.State.OPEN, info.window.state);
            const string popup = "RobotsPopup/TemplatePopup/Frame/";
            Assert.Equal("Bot badges", Label(popup + "Content/BotBadgesLegend(Clone)/Title").text);
            // The legend hides the template's header and sizes the background to 800 by 550.
            Assert.False(TestGame.Find(popup + "Header").activeSelf);
            var background = TestGame.Find(popup + "Background").GetComponent<UIWidget>();
            Assert.Equal(800, background.width);
            Assert.Equal(550, background.height);
            Assert.Contains("Boss: a stronger bot", ScreenPrint.Render());

            // While the UI is busy the button takes no touch.
            var done = BlockingUiAction.Wrap(null, FuseBlockerFlag.BlockingCommunication, null);
            // Wrap returns the action that lifts the block; until done is called, a touch on the
            // close button leaves the popup open and the callback uncalled.
            TestGame.Touch(popup + "CloseButton");
            Assert.NotNull(WindowManager.Instance.Peek(RobotsWindowLayer.Popup));
            Assert.False(called);
            done();

            // With the block lifted, the same touch closes the popup at once: the layer is empty,
            // its object is gone and the close callback has run.
            TestGame.Touch(popup + "CloseButton");

            Assert.Null(WindowManager.Instance.Peek(RobotsWindowLayer.Popup));
            Assert.Null(TestGame.Find("RobotsPopup/TemplatePopup"));
            Assert.True(called);
        }

        [Fact]
        public void DailyLoginInfoShowsInTheTemplatePopup()
        {
            var popupParams = new TemplatePopup.TemplatePopupParams()
            {
                headerString = "ID_UI_DAILY_LOGIN_INFO_TITLE",
                templateContentsPath = TemplatePopups.DailyLoginInfo.PREFAB_PATH
            };
            WindowManager.Instance.Open(FuseWindowLayer.Popup, "TemplatePopup", new WindowManager.WindowInitInfo() { data = popupParams });
            StandInEngine.RunFor(1f);

            const string popup = "FusePopup/TemplatePopup/Frame/";
            // The header key resolves to the text shown, and the background width of 830 differs
            // from the legend's 800, so the same template takes a different width for these
            // contents.
            Assert.Equal("Daily Login", Label(popup + "Header").text);
            Assert.StartsWith("Log in every day", Label(popup + "Content/DailyLoginInfo(Clone)/Body").text);
            Assert.Equal(830, TestGame.Find(popup + "Background").GetComponent<UIWidget>().width);

            TestGame.Touch(popup + "CloseButton");
            Assert.Null(WindowManager.Instance.Peek(FuseWindowLayer.Popup));
        }

        [Fact]
        public void TemplatePopupWithoutContentsClosesAtOnce()
        {
            // A contents path that loads nothing makes the popup close on its own; after one
            // second the layer is empty.
            WindowManager.Instance.Open(FuseWindowLayer.Popup, "TemplatePopup", new WindowManager.WindowInitInfo() { data = new TemplatePopup.TemplatePopupParams() { templateContentsPath = "UI/Nothing" } });
            StandInEngine.RunFor(1f);

            Assert.Null(WindowManager.Instance.Peek(FuseWindowLayer.Popup));
        }

        [Fact]
        public void WindowManagerStacksLayersAndClosesFromTheTop()
        {
            var changes = 0;
            WindowManager.Instance.StackChangeNotification += layer => changes++;
            WindowManager.Instance.Open(RobotsWindowLayer.Popup, "TemplatePopup", new WindowManager.WindowInitInfo() { data = new TemplatePopup.TemplatePopupParams() { templateContentsPath = BotBadgeLegend.PREFAB_PATH } });
            WindowManager.Instance.Open(FuseWindowLayer.Popup, "TemplatePopup", new WindowManager.WindowInitInfo() { data = new TemplatePopup.TemplatePopupParams() { templateContentsPath = TemplatePopups.DailyLoginInfo.PREFAB_PATH } });
            // The third Open names no known window and adds nothing, so the notification count
            // stays at two for the two real windows.
            WindowManager.Instance.Open(FuseWindowLayer.Popup, "NoSuchWindow");
            StandInEngine.RunFor(1f);
            Assert.Equal(2, changes);
            // The higher layer is drawn above the lower one.
            Assert.True(TestGame.Find("FusePopup").transform.GetSiblingIndex() > TestGame.Find("RobotsPopup").transform.GetSiblingIndex());

            // The back button closes only the top window, the Fuse popup, and the Robots popup
            // below it remains.
            Assert.True(WindowManager.Instance.HandleBackButton());
            StandInEngine.RunFor(1f);
            Assert.Null(WindowManager.Instance.Peek(FuseWindowLayer.Popup));
            Assert.NotNull(WindowManager.Instance.GetWindow(RobotsWindowLayer.Popup, "TemplatePopup"));

            bool allClosed = false;
            // CloseAll empties the Robots layer and reports through its callback; with no window
            // left, the back button returns false.
            WindowManager.Instance.CloseAll(RobotsWindowLayer.Popup, () => allClosed = true);
            StandInEngine.RunFor(1f);
            Assert.True(allClosed);
            Assert.False(WindowManager.Instance.HandleBackButton());
        }

        [Fact]
        public void HudAnnouncerSlidesInTimesOutAndHides()
        {
            var hud = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/Hud/HudAnnouncer")).GetComponent<HudAnnouncer>();
            var widget = hud.GetComponent<UIWidget>();
            Assert.False(widget.isRendering);

            // With a one-second timeout, the announcer sits at the origin halfway through.
            hud.Show("Round 2", 1f);
            Assert.Equal("Round 2", hud.transform.Find("Label").GetComponent<UILabel>().text);
            Assert.True(widget.isRendering);
            StandInEngine.RunFor(0.5f);
            Assert.True(hud.enabled);
            Assert.Equal(Vector3.zero, hud.transform.localPosition);

            // Two seconds in, it has timed out, stopped rendering and slid up to y = 200, which is
            // checked to three decimal places.
            StandInEngine.RunFor(1.5f);
            Assert.False(widget.isRendering);
            Assert.Equal(200f, hud.transform.localPosition.y, 3);

            // A timeout of -1 keeps it shown past five seconds, until Hide is called.
            hud.Show("Round 3", -1f);
            StandInEngine.RunFor(5f);
            Assert.True(widget.isRendering);
            hud.Hide();
            StandInEngine.RunFor(0.5f);
            Assert.False(widget.isRendering);
        }
    
        [Fact]
        public void ButtonColorStatesRecolourTheButton()
        {
            var go = new GameObject("Tab");
            // The object is built inactive and activated only after States is assigned.
            go.SetActive(false);
            var sprite = go.AddComponent<UISprite>();
            go.AddComponent<UIButton>().isEnabled = false;
            var states = go.AddComponent<SOLTALIX.UI.Social.ButtonColorStates>();
            states.States = new[]
            {
                new SOLTALIX.UI.Social.ButtonColorState() { ID = "on", Normal = Color.green, Disabled = Color.red },
                new SOLTALIX.UI.Social.ButtonColorState() { ID = "", Disabled = Color.black }
            };
            go.SetActive(true);

            // While the button is disabled, the sprite takes the state's Disabled colour, red;
            // enabling the button switches it to Normal, green.
            states.SwitchState("on");
            Assert.Equal(Color.red, sprite.color);
            go.GetComponent<UIButton>().isEnabled = true;
            Assert.Equal(Color.green, sprite.color);
            states.SwitchState("");
            Assert.Equal(Color.green, sprite.color);
        }
    }
}
