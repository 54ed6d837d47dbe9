/*
 * Drives the daily login reward screens end to end. Each test starts the game with a server
 * response built by Server and advances StandInEngine by frames or seconds. It then finds UI
 * objects by hierarchy path and checks label text, active flags, window states and profile values.
 * Covered are the calendar popup with its tabs, the day detail popup, today's rewards popup, the
 * upcoming-reward row and the home screen button. Refetching when the day's timer runs out is
 * covered too. Board JSON is shared as constants, and Dispose resets the engine after each test.
 */
using System;
using EB.Sparx;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DailyLoginTests : IDisposable
    {
        // Boards of the server's "loginRewards" section, written with ' for ".
        const string Weekly = "{'name':'Weekly','category':'stamp','description':'Log in on 5 days.','endsIn':432000,'progress':1," +
            "'prizesAwarded':[{'type':'gold','quantity':500}],'days':[" +
            "{'day':1,'state':'claimed','rewards':[{'type':'gold','quantity':500}]},{'day':2,'state':'pending','rewards':[{'type':'energy','quantity':20}]}," +
            "{'day':3,'state':'locked','rewards':[]},{'day':4,'state':'locked','rewards':[]}," +
            "{'day':5,'state':'locked','special':true,'rewards':[{'type':'hero','data':'bumblebee','quantity':1}]}]}";
        /// <summary>
        /// A consecutive board with no progress: day 1 is pending, and days 2 and 3 are locked with
        /// no rewards listed.
        /// </summary>
        const string StreakNotBegun = "{'name':'Streak','category':'consecutive','description':'Log in on 3 days in a row.','endsIn':259200,'progress':0,'days':[" +
            "{'day':1,'state':'pending','rewards':[{'type':'gold','quantity':200}]},{'day':2,'state':'locked'},{'day':3,'state':'locked'}]}";
        /// <summary>
        /// The same streak once day 1 has been claimed and its gold awarded. Its day list stops at
        /// day 2.
        /// </summary>
        const string StreakBegun = "{'name':'Streak','category':'consecutive','description':'Log in on 3 days in a row.','endsIn':259200,'progress':1," +
            "'prizesAwarded':[{'type':'gold','quantity':200}],'days':[{'day':1,'state':'claimed','rewards':[{'type':'gold','quantity':200}]},{'day':2,'state':'locked'}]}";

        /// <summary>
        /// Path of the calendar's presentation under the popup root. Tabs is the tab bar under it,
        /// and lookups append child names such as Streak/Label to these prefixes.
        /// </summary>
        const string Calendar = "RobotsPopup/DailyLoginPopup/PresentationSCI/DailyLoginPresentation(Clone)/";
        const string Tabs = Calendar + "Tabs/ScrollingTabBar(Clone)/Tabs/";

        /// <summary>
        /// Every ' is turned into " at the end, so no value passed in may contain an apostrophe.
        /// The default dayEndsIn of 19800 seconds is 5.5 hours, shown as 5h 30m. Boards are joined
        /// into loginRewards, and levelLocks is inserted as raw JSON.
        /// </summary>
        static string Server(string boards, int dayEndsIn = 19800, string levelLocks = "[]")
        {
            return ("{'login':{'serverTag':'qa-7','user':{'id':4242,'name':'Bumblebee'}},'tuning':{},'levelLocks':" + levelLocks +
                ",'loginRewards':{'dayEndsIn':" + dayEndsIn + ",'boards':[" + boards + "]}}").Replace('\'', '"');
        }

        /// <summary>
        /// Reads the UILabel text of the object at a full hierarchy path.
        /// </summary>
        static string Text(string path)
        {
            return TestGame.Find(path).GetComponent<UILabel>().text;
        }

        public void Dispose()
        {
            StandInEngine.Reset();
        }

        [Fact]
        public void TheDaysFirstLoginOpensTheCalendarOnTheAwardedOne()
        {
            // Taken before start, so the test can bound the view time the calendar stores.
            int before = EB.Time.Now;
            // Streak is listed first, yet the calendar opens on Weekly, the board with
            // prizesAwarded.
            TestGame.Start(Server(StreakNotBegun + "," + Weekly));
            StandInEngine.RunFor(1.5f);

            Assert.Equal(Window.State.OPEN, WindowManager.Instance.GetWindow(RobotsWindowLayer.Popup, "DailyLoginPopup").window.state);
            Assert.Equal("Streak", Text(Tabs + "Streak/Label"));
            Assert.False(TestGame.Find(Tabs + "Streak/Selected").activeSelf);
            Assert.True(TestGame.Find(Tabs + "Weekly/Selected").activeSelf);
            Assert.Equal("Next reward in", Text(Calendar + "Timer/Timer(Clone)/Title"));
            Assert.Equal("5h 30m", Text(Calendar + "Timer/Timer(Clone)/Time"));
            Assert.Equal("Log in on 5 days.", Text(Calendar + "Info/Description"));
            // Weekly has five days with progress 1, and the calendar shows this as 4 days
            // remaining.
            Assert.Equal("4 days remaining", Text(Calendar + "Info/DaysRemaining"));
            Assert.Equal("\ue960", Text(Calendar + "Info/TypeIcon"));
            // A stamp board shows the progressive calendar and hides StreakCalendar. After the
            // switch to the consecutive board, the opposite holds.
            Assert.False(TestGame.Find(Calendar + "StreakCalendar").activeSelf);
            var days = TestGame.Find(Calendar + "ProgressiveCalendar/ScrollView/Days").transform;
            Assert.Equal(5, days.childCount);
            Assert.Equal("Day 5", days.GetChild(4).Find("Day").GetComponent<UILabel>().text);
            // Today's stamp has been played in and the view time kept.
            Assert.Equal(1f, days.GetChild(0).Find("Claimed").GetComponent<UISprite>().alpha);
            Assert.InRange(Profile.Instance.GetIntValue("calendarLastViewedTimestamp", 0), before, EB.Time.Now);

            // Touching a tab swaps the description, icon and calendar in place, without reopening
            // the popup.
            TestGame.Touch(Tabs + "Streak");
            Assert.True(TestGame.Find(Tabs + "Streak/Selected").activeSelf);
            Assert.Equal("Log in on 3 days in a row.", Text(Calendar + "Info/Description"));
            Assert.Equal("\ue961", Text(Calendar + "Info/TypeIcon"));
            Assert.False(TestGame.Find(Calendar + "ProgressiveCalendar").activeSelf);
            Assert.Equal(3, TestGame.Find(Calendar + "StreakCalendar/ScrollView/Days").transform.childCount);

            // The info button opens a separate template popup headed Daily Login. It is closed
            // before the calendar's own close button is used.
            TestGame.Touch(Calendar + "InfoButton/Button(Clone)");
            Assert.Equal("Daily Login", Text("FusePopup/TemplatePopup/Frame/Header"));
            TestGame.Touch("FusePopup/TemplatePopup/Frame/CloseButton");

            TestGame.Touch(Calendar + "CloseButton/Button(Clone)");
            Assert.Null(WindowManager.Instance.Peek(RobotsWindowLayer.Popup));
        }

        [Fact]
        public void ClosingTheCalendarDuringItsFadeLetsTouchesThrough()
        {
            TestGame.Start(Server(Weekly));
            // Three frames in, the calendar is still coming in and holds the touch blocker.
            // Closing every popup then has to release it within a second.
            StandInEngine.RunFrames(3);
            Assert.True(BusyBlockerManager.Instance.IsBlocked);

            WindowManager.Instance.CloseAll(RobotsWindowLayer.Popup);
            StandInEngine.RunFor(1f);
            Assert.False(BusyBlockerManager.Instance.IsBlocked);
        }

        [Fact]
        public void WithoutBoardsTheCalendarDoesNotOpen()
        {
            // Started without a response, the manager has no boards, so Show opens no window.
            TestGame.Start();
            DailyLoginPopup.Show(new DailyLoginPopup.Parameters());
            StandInEngine.RunFor(1f);

            Assert.Null(Hub.Instance.LoginRewards2Manager.Boards);
            Assert.Null(WindowManager.Instance.Peek(RobotsWindowLayer.Popup));
        }

        [Fact]
        public void AtTheTimersEndTheCalendarFetchesTheRewardsAgain()
        {
            // With dayEndsIn at 0, the day has already ended when the calendar opens, so it asks
            // for the rewards again. Serve sets the response for that fetch, so the text and the
            // default 19800-second timer both come from the new data.
            TestGame.Start(Server(StreakNotBegun, 0));
            TestGame.Serve(Server(StreakNotBegun.Replace("3 days in a row", "4 days in a row")));
            DailyLoginPopup.Show(new DailyLoginPopup.Parameters());
            StandInEngine.RunFor(1.5f);

            Assert.Equal("Log in on 4 days in a row.", Text(Calendar + "Info/Description"));
            Assert.Equal("5h 30m", Text(Calendar + "Timer/Timer(Clone)/Time"));
        }

        [Fact]
        public void WithoutTheDaysEndTheTimerKeepsItsConfigurationAndTheCalendarCloses()
        {
            // Removing dayEndsIn leaves the timer text empty, while the close button still closes
            // the calendar.
            TestGame.Start(Server(Weekly).Replace("\"dayEndsIn\":19800,", ""));
            StandInEngine.RunFor(1.5f);

            Assert.Equal(string.Empty, Text(Calendar + "Timer/Timer(Clone)/Time"));
            TestGame.Touch(Calendar + "CloseButton/Button(Clone)");
            Assert.Null(WindowManager.Instance.Peek(RobotsWindowLayer.Popup));
        }

        [Fact]
        public void ADaysPopupShowsItsStateAndRewardAndClosesOnRefreshOrClose()
        {
            TestGame.Start(Server(Weekly));
            StandInEngine.RunFor(1.5f);
            var days = TestGame.Find(Calendar + "ProgressiveCalendar/ScrollView/Days").transform;
            const string popup = "RobotsPopup/DailyRewardPopup/PresentationSCI/DailyRewardPresentation(Clone)/";

            // Day 2 is pending, so its popup asks the player to log in and shows its reward
            // quantity of 20.
            StandInEngine.Touch(days.GetChild(1).gameObject);
            StandInEngine.RunFor(0.5f);
            Assert.Equal("Day 2", Text(popup + "Day"));
            Assert.Equal("Log in to stamp day 2 and claim this reward.", Text(popup + "Body"));
            Assert.Equal("20", Text(popup + "Reward/LoginRewardsRow(Clone)/Rewards/RedeemerDisplay(Clone)/Quantity"));

            // A fresh rewards request closes the open day popup within half a second.
            GameLoginRewardsUtils.RequestLoginRewards(null, true);
            StandInEngine.RunFor(0.5f);
            Assert.Null(WindowManager.Instance.GetWindow(RobotsWindowLayer.Popup, "DailyRewardPopup"));

            StandInEngine.RunFor(1f);
            // After a further second, touching claimed day 1 opens the popup again with the
            // claimed text.
            StandInEngine.Touch(days.GetChild(0).gameObject);
            StandInEngine.RunFor(0.5f);
            Assert.Equal("You have claimed this reward.", Text(popup + "Body"));
            TestGame.Touch(popup + "CloseButton/Button(Clone)");
            Assert.Null(WindowManager.Instance.GetWindow(RobotsWindowLayer.Popup, "DailyRewardPopup"));
        }

        [Fact]
        public void TodaysRewardsShowARowADayTheNoticeAndLeadToTheCalendar()
        {
            TestGame.Start(Server(Weekly + "," + StreakBegun));
            // Starting with awarded boards opens the calendar, as the first test shows, so popups
            // are closed before LoginRewardsPopup is shown.
            WindowManager.Instance.CloseAll(RobotsWindowLayer.Popup);
            Profile.Instance.SetIntValue("LoginRewardsTutorial", 1, true);
            // Both values stay null until the callback runs, so Assert.True fails if it is never
            // called.
            bool? opened = null, calendar = null;
            LoginRewardsPopup.Show((o, c) => { opened = o; calendar = c; });
            StandInEngine.RunFor(0.5f);

            const string popup = "RobotsPopup/LoginRewardsPopup/PresentationSCI/LoginRewardsPopupPresentation(Clone)/";
            var rows = TestGame.Find(popup + "ScrollView/Rows").transform;
            // There is one row per awarded board. One row shows an upcoming reward 4 days off, and
            // the other is Day 1.
            Assert.Equal(2, rows.childCount);
            Assert.Equal("Day 1", rows.GetChild(1).Find("Day").GetComponent<UILabel>().text);
            Assert.Equal("In 4 days", rows.GetChild(0).Find("Upcoming/UpcomingReward(Clone)/Days").GetComponent<UILabel>().text);
            Assert.Equal("All of today's rewards claimed!", Text(popup + "FullScreenText(Clone)/Text"));

            // After 2.5 more seconds the notice has gone and the claimed row shows Complete.
            StandInEngine.RunFor(2.5f);
            Assert.Null(TestGame.Find(popup + "FullScreenText(Clone)"));
            Assert.True(rows.GetChild(1).Find("Complete").gameObject.activeSelf);

            // The calendar button closes this popup, opens DailyLoginPopup and passes true for
            // both callback values.
            TestGame.Touch(popup + "Buttons/CalendarButton/Button(Clone)");
            StandInEngine.RunFor(1f);
            Assert.Null(WindowManager.Instance.GetWindow(RobotsWindowLayer.Popup, "LoginRewardsPopup"));
            Assert.NotNull(WindowManager.Instance.GetWindow(RobotsWindowLayer.Popup, "DailyLoginPopup"));
            Assert.True(opened);
            Assert.True(calendar);
        }

        [Fact]
        public void TodaysRewardsNotYetClaimedShowTheDayAndItsState()
        {
            // Turning the claimed day back to pending gives a prize that is awarded but unclaimed.
            // The title reads DAY 1, the body label holds ID_UI_LOGIN_REWARDS_BODY_PENDING_REWARDS
            // as shown, and the calendar button is hidden.
            TestGame.Start(Server(StreakBegun.Replace("'state':'claimed'", "'state':'pending'")));
            WindowManager.Instance.CloseAll(RobotsWindowLayer.Popup);
            LoginRewardsPopup.Show((o, c) => { });
            StandInEngine.RunFor(0.5f);

            const string popup = "RobotsPopup/LoginRewardsPopup/PresentationSCI/LoginRewardsPopupPresentation(Clone)/";
            Assert.Equal("DAY 1", Text(popup + "Title"));
            Assert.Equal("ID_UI_LOGIN_REWARDS_BODY_PENDING_REWARDS", Text(popup + "Body/Description"));
            Assert.False(TestGame.Find(popup + "Buttons/CalendarButton").activeSelf);
        }

        [Fact]
        public void AnUpcomingRewardShowsTheDaysToItAndThePrize()
        {
            TestGame.Start();
            // The row prefab is instantiated directly and filled through Init, with no rewards
            // response involved.
            var prefab = Resources.Load<GameObject>("UI/Popups/LoginRewards/UpcomingReward");
            var later = UnityEngine.Object.Instantiate(prefab);
            later.GetComponent<UpcomingReward>().Init(new UpcomingReward.UpcomingRewardData() { prize = new RedeemerItem("hero", "bumblebee", 3), days = 3 });
            var tomorrow = UnityEngine.Object.Instantiate(prefab);
            tomorrow.GetComponent<UpcomingReward>().Init(new UpcomingReward.UpcomingRewardData() { prize = new RedeemerItem("gold", "", 50), days = 1 });

            // A hero prize of quantity 3 still shows the quantity label 1, and its sprite is named
            // after the prize data. With days 1 the label is the singular In 1 day.
            Assert.Equal("In 3 days", later.transform.Find("Days").GetComponent<UILabel>().text);
            Assert.Equal("bumblebee", later.transform.Find("Reward/RedeemerDisplay(Clone)").GetComponent<UISprite>().spriteName);
            Assert.Equal("1", later.transform.Find("Reward/RedeemerDisplay(Clone)/Quantity").GetComponent<UILabel>().text);
            Assert.Equal("In 1 day", tomorrow.transform.Find("Days").GetComponent<UILabel>().text);
            Assert.Equal("gold", tomorrow.transform.Find("Reward/RedeemerDisplay(Clone)").GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void TheHomeScreensButtonShowsWhenThereAreRewardsAndOpensTheCalendar()
        {
            TestGame.Start(Server(StreakNotBegun));
            WindowManager.Instance.Open(RobotsWindowLayer.Screen, "TransformersHomeScreen");
            const string button = "RobotsScreen/TransformersHomeScreen/DailyLoginButton/Container";
            // Opening the home screen alone leaves the container hidden. Setup plus half a second
            // shows it for the pending board.
            Assert.False(TestGame.Find(button).activeSelf);

            TestGame.Find("RobotsScreen/TransformersHomeScreen/DailyLoginButton").GetComponent<DailyLoginButton>().Setup();
            StandInEngine.RunFor(0.5f);
            Assert.True(TestGame.Find(button).activeSelf);

            // Touching the button opens the calendar straight away.
            TestGame.Touch(button + "/Button/Button(Clone)");
            Assert.NotNull(WindowManager.Instance.GetWindow(RobotsWindowLayer.Popup, "DailyLoginPopup"));
        }

        [Fact]
        public void TheButtonsCalendarKeepsAnEarlierViewOfTheDay()
        {
            TestGame.Start(Server(StreakNotBegun));
            // A view time one minute old is stored first. With firstTimeLoginState false the
            // calendar opens and leaves that time unchanged, while the first-login test sees it
            // set to the current time.
            int viewed = EB.Time.Now - 60;
            Profile.Instance.SetIntValue("calendarLastViewedTimestamp", viewed, true);
            DailyLoginPopup.Show(new DailyLoginPopup.Parameters() { firstTimeLoginState = false });
            StandInEngine.RunFor(1.5f);

            Assert.NotNull(TestGame.Find(Calendar + "Info"));
            Assert.Equal(viewed, Profile.Instance.GetIntValue("calendarLastViewedTimestamp", 0));
        }
    }
}
