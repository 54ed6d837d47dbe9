/*
 * Tests the screen widgets: the MOTD carousel and its full view, a hand-built carousel with
 * reversed slot order, the account switcher screen, the two screen headers with info tool tips,
 * the PVP opponent card and the level lock glow. The constructor starts the game against a raw
 * JSON document for every test, and Dispose resets the engine afterwards. Text and Active read a
 * child of a widget by path. Slots lists the active carousel slots from left to right, and Centre
 * picks the one nearest the middle of the view. Each test then asserts on labels, positions and
 * window state after touches and timed frames.
 */
using System;
using System.Collections;
using System.Linq;
using EB.Sparx;
using SOLTALIX.UI;
using SOLTALIX.UI.MOTD;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ScreenWidgetsTests : IDisposable
    {
        /// <summary>
        /// Three messages, three accounts (one without a name), answers for switching and adding an
        /// account, a profile, and the PVP difficulty multipliers used in the opponent card test.
        /// </summary>
        const string Server = """
            {"login": {"serverTag": "qa-7", "user": {"id": 4242, "name": "Bumblebee"},
                       "auth": {"email": "bee@example.com", "authenticator": {"name": "google"}}},
             "tuning": {"pvpDifficultyMultipliers": {"easy": 0.5, "hard": 1.5}},
             "motd": {"items": [{"title": "Arena", "body": "The arena opens"}, {"title": "Raid", "body": "A raid begins"},
                                {"title": "Sale", "body": "Half price"}]},
             "listUids": {"accounts": [{"user": {"id": 4242, "name": "Bumblebee"}}, {"user": {"id": 5151}},
                                       {"user": {"id": 6262, "name": "Jazz"}}]},
             "switchUid": {"user": {"id": 6262, "name": "Jazz"}},
             "addUid": {"user": {"id": 7373}},
             "userProfile": {"name": "Megatron", "tag": "DCP", "level": 42}}
            """;

        // Three heroes in team order; the second is on the special team "r".
        const string Opponent = """
            {"uid": 77, "user": {"id": 77, "name": "Megatron", "tag": "DCP"},
             "team": [{"blueprint": "starscream", "rating": 100}, {"blueprint": "soundwave", "rating": 300, "specialTeamFlag": "r"},
                      {"blueprint": "shockwave", "rating": 200}],
             "matchups": [{"opponentHero": "starscream", "aiDifficulty": "hard", "outcome": "LOST"},
                          {"opponentHero": "soundwave", "aiDifficulty": "easy", "outcome": "WON"},
                          {"opponentHero": "shockwave", "outcome": "NONE"}]}
            """;

        /// <summary>
        /// xUnit constructs the class once per test, so every test starts from this document.
        /// </summary>
        public ScreenWidgetsTests()
        {
            TestGame.Start(Server);
        }

        public void Dispose()
        {
            StandInEngine.Reset();
        }

        static string Text(Component root, string path)
        {
            return root.transform.Find(path).GetComponent<UILabel>().text;
        }

        static bool Active(Component root, string path)
        {
            return root.transform.Find(path).gameObject.activeSelf;
        }

        static TransformersMOTDItem[] Slots(Component scroll)
        {
            // The false argument leaves out inactive slots; sorting by local x gives left-to-right
            // order.
            return scroll.GetComponentsInChildren<TransformersMOTDItem>(false).OrderBy(s => s.transform.localPosition.x).ToArray();
        }

        // The slot in the middle of what the scroll view shows.
        static string Centre(Transform scroll)
        {
            // A slot's x plus the scroll view's x is its place in the container, so the slot
            // closest to 0 is centred; e.g. with the view at 450, the slot at -450 wins.
            return Slots(scroll).OrderBy(s => Math.Abs(s.transform.localPosition.x + scroll.localPosition.x)).First().AssignedData.Title;
        }

        [Fact]
        public void CarouselFillsItsSlotsScrollsOnItsTimerAndOpensTheFullView()
        {
            var widget = TestGame.AddToUi<TransformersMOTDWidget>("UI/MOTD/TransformersMOTDWidget");
            var model = new MOTDModel();
            int clicks = 0, closes = 0;
            widget.OnMOTDClicked = ready => clicks++;
            widget.OnMOTDCloseClicked = () => closes++;
            widget.Init(model, Resources.Load<GameObject>("UI/MOTD/MOTDItem"));
            var scroll = widget.transform.Find("Container/ScrollView");
            // At the default screen size the view is 500 wide and the container sits at (290,
            // 109); the 1024x768 case below gives 400 and (320, 109).
            Assert.Equal(500f, scroll.GetComponent<UIPanel>().width);
            Assert.Equal(new Vector3(290f, 109f, 0f), widget.transform.Find("Container").localPosition);
            Assert.Equal("Welcome back,", Text(widget, "Welcome"));
            Assert.Equal("Bumblebee", Text(widget, "UserName"));

            model.Refresh();
            // Three messages fill five slots by wrapping round, and the middle slot of the five
            // holds the third message.
            Assert.Equal("Arena Raid Sale Arena Raid", string.Join(" ", Slots(scroll).Select(s => s.AssignedData.Title)));
            Assert.Equal("Sale", Centre(scroll));
            // After 5.5 s the timer has moved the carousel on by one message.
            StandInEngine.RunFor(5.5f);
            Assert.Equal("Arena", Centre(scroll));

            // A drag past the last slot: the slots jump back by one, the same message stays in view.
            scroll.localPosition = new Vector3(450f, 0f, 0f);
            scroll.GetComponent<UIPanel>().clipOffset = new Vector2(-450f, 0f);
            string dragged = Centre(scroll);
            StandInEngine.RunFrames(1);
            // 450 jumps back by one 200-wide slot to 250, with the clip offset moved to match, so
            // the same message stays centred.
            Assert.Equal(250f, scroll.localPosition.x);
            Assert.Equal(-250f, scroll.GetComponent<UIPanel>().clipOffset.x);
            Assert.Equal(dragged, Centre(scroll));

            scroll.localPosition = Vector3.zero;
            scroll.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            // Index 2 is the middle slot once the view is back at 0.
            var centre = Slots(scroll)[2];
            StandInEngine.Touch(centre.transform.Find("InputHandler").gameObject);
            var display = widget.transform.Find("FullDisplay/MOTDFullDisplay(Clone)");
            Assert.Equal(1, clicks);
            Assert.Equal(centre.AssignedData.Title, Text(display, "Title"));
            // The full view starts transparent with input blocked and the user name hidden; after
            // 6 s it is opaque, the blocker is released and the slot order is unchanged.
            Assert.Equal(0f, display.GetComponent<UIPanel>().alpha);
            Assert.True(BusyBlockerManager.Instance.IsBlocked);
            Assert.False(Active(widget, "UserName"));
            StandInEngine.RunFor(6f);
            Assert.Equal(1f, display.GetComponent<UIPanel>().alpha);
            Assert.False(BusyBlockerManager.Instance.IsBlocked);
            Assert.Same(centre, Slots(scroll)[2]);

            // An 80-unit drag to the left, then its end, moves the full view on to the next slot's
            // message.
            display.gameObject.SendMessage("OnDrag", new Vector2(-80f, 0f));
            display.SendMessage("OnDragEnd");
            Assert.Equal(Slots(scroll)[3].AssignedData.Title, Text(display, "Title"));
            StandInEngine.RunFor(1.1f);
            TestGame.Touch(widget.name + "/FullDisplay/MOTDFullDisplay(Clone)/CloseButton");
            Assert.Equal(1, closes);

            TestGame.Serve("""{"motd": {"items": [{"title": "Solo"}]}}""");
            model.Refresh();
            // With a single message the scroll view is disabled; with none the whole container is
            // hidden.
            Assert.False(scroll.GetComponent<UIScrollView>().enabled);
            TestGame.Serve("""{"motd": {"items": []}}""");
            model.Refresh();
            Assert.False(Active(widget, "Container"));

            StandInEngine.SetScreenSize(1024, 768);
            var square = TestGame.AddToUi<TransformersMOTDWidget>("UI/MOTD/TransformersMOTDWidget");
            square.Init(model, Resources.Load<GameObject>("UI/MOTD/MOTDItem"));
            Assert.Equal(400f, square.transform.Find("Container/ScrollView").GetComponent<UIPanel>().width);
            Assert.Equal(new Vector3(320f, 109f, 0f), square.transform.Find("Container").localPosition);
        }
    

        [Fact]
        public void MatchingItemIsTheSlotHoldingTheGivenMessage()
        {
            var widget = TestGame.AddToUi<TransformersMOTDWidget>("UI/MOTD/TransformersMOTDWidget");
            var model = new MOTDModel();
            widget.Init(model, Resources.Load<GameObject>("UI/MOTD/MOTDItem"));
            model.Refresh();
            var arena = Slots(widget).First(slot => slot.AssignedData.Title == "Arena");
            // Items[1] is the second message, and the returned slot is the one assigned that
            // message.
            Assert.Equal("Raid", widget.GetMatchingItem(arena, model.Items[1]).AssignedData.Title);
        }

        // A carousel that keeps its slots from right to left.
        class RightToLeftCarousel : MOTDWidget
        {
            protected override int MOTDItemSortByPos(TransformersMOTDItem item1, TransformersMOTDItem item2)
            {
                // Swapping the arguments reverses the comparison, so slots are sorted right to
                // left.
                return base.MOTDItemSortByPos(item2, item1);
            }
        }

        [Fact]
        public void AutoScrollCentresTheNearestSlotOnTheRightWhateverTheSlotOrder()
        {
            // Builds the carousel from bare objects: a root with a timer, a container, and a
            // scroll view with panel, scroll and centring components.
            var root = new GameObject("Carousel");
            var container = new GameObject("Container");
            container.transform.SetParent(root.transform, false);
            var scroll = new GameObject("ScrollView", typeof(UIPanel), typeof(UIScrollView), typeof(UICenterOnChild));
            scroll.transform.SetParent(container.transform, false);
            root.AddComponent<RepeatingTimer>();
            var model = new MOTDModel();
            root.AddComponent<RightToLeftCarousel>().Init(model, Resources.Load<GameObject>("UI/MOTD/MOTDItem"));
            model.Refresh();

            // The timer moves the view one slot (200) to the left, then centres the slot next to it.
            StandInEngine.RunFor(5.5f);
            // Even with the reversed order, the view ends at 0.
            Assert.Equal(0f, scroll.transform.localPosition.x);
        }
    

        [Fact]
        public void AccountSwitcherListsTheOtherAccountsSwitchesAddsAndGoesBack()
        {
            WindowManager.Instance.Open(RobotsWindowLayer.Screen, "MultiUidsScreen");
            StandInEngine.RunFor(1f);
            var screen = TestGame.Find("RobotsScreen/MultiUidsScreen").transform;
            // Both labels are filled from the login answer.
            Assert.Equal("User ID: 4242", Text(screen, "LabelUID"));
            Assert.Equal("Auth: google: bee@example.com", Text(screen, "LabelAuth"));
            var grid = screen.Find("ButtonGridContainer/Grid");
            Func<string> buttons = () => string.Join(" ", grid.Cast<Transform>().Select(button => Text(button, "Label")));

            // Refresh lists only the accounts other than the current one: 5151 has no name, so its
            // id is shown.
            TestGame.Touch("RobotsScreen/MultiUidsScreen/RefreshUids");
            Assert.Equal("5151 Jazz", buttons());
            // Child 1 is the named account 6262; touching it applies the switchUid answer.
            StandInEngine.Touch(grid.GetChild(1).gameObject);
            Assert.Equal(new Id(6262), Hub.Instance.LoginManager.LocalUserId);
            TestGame.Touch("RobotsScreen/MultiUidsScreen/RefreshUids");
            // With 6262 now current, the first account and 5151 are listed.
            Assert.Equal("Bumblebee 5151", buttons());

            TestGame.Touch("RobotsScreen/MultiUidsScreen/AddUid");
            // AddUid takes the addUid answer's user as the current one.
            Assert.Equal(new Id(7373), Hub.Instance.LoginManager.LocalUserId);
            TestGame.Touch("RobotsScreen/MultiUidsScreen/BackButton");
            Assert.Null(WindowManager.Instance.Peek(RobotsWindowLayer.Screen));
        }

        [Fact]
        public void HeadersShowTheirLabelsIconAndInfoToolTip()
        {
            var inventory = TestGame.AddToUi<TransformersInventoryScreenHeader>("UI/Headers/TransformersInventoryScreenHeader");
            inventory.Init();
            inventory.UpdateHeader(new TransformersInventoryScreenHeader.TransformersInventoryHeaderConfig
            {
                CategoryLabelString = "Consumables", QuantityLabelString = "", InfoToolTipString = "Items for your heroes"
            });
            Assert.Equal("Consumables", Text(inventory, "Aligner/categoryLabel"));
            Assert.False(Active(inventory, "Aligner/quantityLabel"));
            TestGame.Touch(inventory.name + "/Aligner/InfoButton/InfoButton(Clone)");
            var toolTip = TestGame.Find("ToolTip(Clone)").transform;
            Assert.Equal("Items for your heroes", Text(toolTip, "Label"));
            // Below the button: the header's offset, then half the tip's height.
            Assert.Equal(new Vector3(0f, -50f, 0f), toolTip.position);

            var stash = TestGame.AddToUi<TransformersStashScreenHeader>("UI/Headers/TransformersStashScreenHeader");
            stash.Init();
            stash.UpdateHeader(new TransformersStashScreenHeader.TransformersStashHeaderConfig
            {
                IconSpriteName = "\ue001", CategoryLabelString = "Stash", QuantityLabelString = "12/50", InfoToolTipString = "Claim your rewards"
            });
            // The icon is a label whose text is the given character, not a sprite.
            Assert.Equal("\ue001", Text(stash, "Aligner/icon"));
            Assert.Equal("Stash", Text(stash, "Aligner/categoryLabel"));
            Assert.Equal("12/50", Text(stash, "Aligner/quantityLabel"));
            TestGame.Touch(stash.name + "/Aligner/InfoButton/InfoButton(Clone)");
            Assert.Equal("Claim your rewards", Text(TestGame.Find("ToolTip(Clone)").transform, "Label"));
        }

        [Fact]
        public void OpponentCardShowsTheTeamItsDifficultyTheFightsAndTheProfile()
        {
            var card = TestGame.AddToUi<PVPOpponentContestantItem>("UI/PVP/PVPOpponentContestantItem");
            card.Configure(new PVPOpponentContestantItem.Parameters()
            {
                Opponent = new PVPOpponent((Hashtable)EB.JSON.Parse(Opponent)), PlayerTotalHeroRating = 400, ResumingFromFight = true
            });
            Assert.Equal("[DCP]", Text(card, "TeamInfo/NameRow/Tag"));
            Assert.Equal("Megatron", Text(card, "TeamInfo/NameRow/Name"));
            // The ratings add up: 100 + 300 + 200 = 600.
            Assert.Equal("600", Text(card, "TeamInfo/Rating"));
            // (100 * 1.5 + 300 * 0.5 + 200) / 400 = 1.25
            Assert.Equal("Medium", Text(card, "Difficulty/Label"));
            // Medium is drawn in orange (1, 0.6, 0).
            Assert.Equal(new Color(1f, 0.6f, 0f, 1f), card.transform.Find("Difficulty").GetComponent<UISprite>().color);

            var heroes = card.transform.Find("Heroes");
            Func<string> portraits = () => string.Join(" ", heroes.Cast<Transform>().Select(hero =>
            {
                var name = hero.Find("Portrait").GetChild(0).Find("Name");
                return name != null ? name.GetComponent<UILabel>().text : "?";
            }));
            // In OpponentSelect only the hero flagged for team r shows its name; the other
            // portraits have no Name child and read as ?.
            card.SetState(PVPContestantItem.State.OpponentSelect, true);
            StandInEngine.RunFrames(2);
            Assert.Equal("soundwave ? ?", portraits());

            bool ordered = false;
            // HeroOrderSelect shows every hero in team order and runs the callback once its
            // transition ends.
            card.SetState(PVPContestantItem.State.HeroOrderSelect, false, () => ordered = true);
            StandInEngine.RunFor(1f);
            Assert.True(ordered);
            Assert.Equal("starscream soundwave shockwave", portraits());

            card.SetState(PVPContestantItem.State.LockedIn, false);
            StandInEngine.RunFor(1f);
            // One of the three matchups is WON, giving 1/3 wins.
            Assert.Equal("1/3 wins", Text(card, "FightWins"));
            // Two heroes show a Result sprite, and the third, with no active result, reads as -.
            Assert.Equal("Won Lost -", string.Join(" ", heroes.Cast<Transform>().Select(hero =>
                Active(hero, "Result") ? hero.Find("Result").GetComponent<UISprite>().spriteName : "-")));

            // The info button opens the profile popup filled from the userProfile answer.
            TestGame.Touch(card.name + "/TeamInfo/Info");
            var profile = TestGame.Find("FusePopup/PlayerProfilePopup").transform;
            Assert.Equal("Megatron", Text(profile, "Name"));
            Assert.Equal("Level 42", Text(profile, "Level"));
        }

        [Fact]
        public void LevelLockGlowsOnlyOnTheFirstUnlockOfItsLock()
        {
            // A fresh lock id each run, so no earlier record of this lock affects the glow.
            string lockId = "arena-" + Guid.NewGuid().ToString("N");
            var first = TestGame.AddToUi<LevelLockGlowWidget>("UI/Common/LevelLockGlowWidget");
            first.LockID = lockId;
            // Init(10, 5) shows the lock without the glow.
            first.Init(10, 5);
            Assert.True(Active(first, "Lock"));
            Assert.False(Active(first, "Glow"));
            // Init(10, 12) removes the lock and glows, the first unlock for this id.
            first.Init(10, 12);
            Assert.False(Active(first, "Lock"));
            Assert.True(Active(first, "Glow"));

            var again = TestGame.AddToUi<LevelLockGlowWidget>("UI/Common/LevelLockGlowWidget");
            again.LockID = lockId;
            // A second widget with the same id unlocks without glowing, so the first unlock is
            // remembered per LockID beyond a single widget.
            again.Init(10, 12);
            Assert.False(Active(again, "Glow"));
        }
    }
}
