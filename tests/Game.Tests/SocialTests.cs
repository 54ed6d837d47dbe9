/*
 * Drives the social hub through its public calls and checks what it reports, along with the model
 * manager, the tab button and the chat row. The constructor starts the game against a server
 * document whose tuning switches off the "mail" state. It creates a SocialStateModelManager and
 * builds the hub on the manager's game object, then loads the States list. Chat updates reach the
 * models only after BeginListeningToSparxManagers, so each test calls it before sending updates
 * through DefaultChatListener.Instance. Dispose resets StandInEngine so that no objects or
 * listeners carry over into the next test.
 */
using System;
using System.Collections;
using EB.Sparx;
using SOLTALIX.UI.Social;
using SOLTALIX.UI.Social.Chat;
using UnityEngine;
using Xunit;
using ChatItem = SOLTALIX.UI.Social.Chat.ChatItem;

namespace Game.Tests
{
    public class SocialTests : IDisposable
    {
        /// <summary>
        /// The full type name goes in each state's modelName, so chat and both of its children name
        /// the same model type. "friends" names a type that does not exist.
        /// </summary>
        const string ChatModel = "SOLTALIX.UI.Social.Chat.ChatModelBase";

        // Chat with two channels, mail (switched off by the server below), friends (no such model),
        // then a second "global" after chat's own.
        const string States = "[{\"name\":\"chat\",\"modelName\":\"" + ChatModel + "\",\"locText\":\"Alliance chat room\",\"unicodeIcon\":\"C\","
            + "\"children\":[{\"name\":\"global\",\"modelName\":\"" + ChatModel + "\"},{\"name\":\"alliance\",\"modelName\":\"" + ChatModel + "\"}]},"
            + "{\"name\":\"mail\"},{\"name\":\"friends\",\"modelName\":\"NoSuchModel\"},{\"name\":\"global\"}]";

        /// <summary>
        /// Both fields are built fresh for each test by the constructor. The hub is created on the
        /// manager's own game object.
        /// </summary>
        readonly SocialStateModelManager _manager;
        readonly ISocialHubModel _hub;

        public SocialTests()
        {
            // Swapping the empty tuning object for one that lists "mail" lets the test check a
            // state that is disabled by the server, separately from one disabled for lacking a
            // model.
            TestGame.Start(TestGame.DefaultServer.Replace("\"tuning\":{}", "\"tuning\":{\"disabledSocialHubStates\":[\"mail\"]}"));
            _manager = new GameObject("Social").AddComponent<SocialStateModelManager>();
            _hub = SocialHubModel.Create(_manager.gameObject);
            _hub.LoadStateInfos(States);
            // Runs one engine frame so that frame-driven setup of the new components is done
            // before any test method runs.
            StandInEngine.RunFrames(1);
        }

        public void Dispose()
        {
            StandInEngine.Reset();
        }

        [Fact]
        public void HubLoadsItsStatesChangesStateAndDisablesStates()
        {
            // Only the four top-level entries count (chat, mail, friends and the second global).
            // Children are not counted.
            Assert.Equal(4, _hub.AvailableStates.Count);
            // Two states are named "global". FindState returns the child under chat, not the later
            // top-level entry, so a child is matched before a later sibling.
            Assert.Same(_hub.AvailableStates[0].ChildStates[0], _hub.FindState("global"));

            // Counts OnStateChanged events. Changing to the current state again, or to an unknown
            // id, must not raise one.
            int changes = 0;
            _hub.OnStateChanged += () => changes++;
            _hub.ChangeState("alliance");
            _hub.ChangeState("alliance");
            _hub.ChangeState("nowhere");
            Assert.Equal(1, changes);
            Assert.Equal("alliance", _hub.CurrentStateID);
            Assert.Same(_hub.FindState("alliance"), _hub.CurrentState);

            Assert.True(_hub.StateIsDisabled("mail"));
            // "friends" is disabled because its model type cannot be found, not because of the
            // server list.
            Assert.True(_hub.StateIsDisabled("friends"));
            // Chat stays disabled until the listener reports chat as enabled. That report only
            // reaches the hub after the manager starts listening.
            Assert.True(_hub.StateIsDisabled("chat"));
            _manager.BeginListeningToSparxManagers();
            DefaultChatListener.Instance.OnChatEnabled(true);
            Assert.False(_hub.StateIsDisabled("chat"));

            string updated = null;
            _hub.OnChatUpdated = channel => updated = channel;
            DefaultChatListener.Instance.OnUpdated("alliance");
            Assert.Equal("alliance", updated);

            // Malformed JSON leaves the hub with no states rather than keeping the list loaded
            // earlier.
            _hub.LoadStateInfos("{not json");
            Assert.Empty(_hub.AvailableStates);
        }

        [Fact]
        public void ModelManagerMakesModelsOnItsObjectAndStartsAndStopsThem()
        {
            // The model is added as a component on the manager's object. Asking again for the same
            // type returns that same instance, and a type that is not a model gives null.
            var model = _manager.GetModelByType(typeof(ChatModelBase));
            Assert.Same(_manager.gameObject, model.gameObject);
            Assert.Same(model, _manager.GetModelByType(typeof(ChatModelBase)));
            Assert.Null(_manager.GetModelByType(typeof(SocialTabButton)));

            _manager.BeginListeningToSparxManagers();
            DefaultChatListener.Instance.OnUpdated("global");
            // One update on "global" while listening raises the badge count to 1.
            Assert.Equal(1, model.GetBadgeState().Count);

            _manager.StopListeningToSparxManagers();
            // After StopListeningToSparxManagers, further updates no longer reach the model, so
            // the count stays at 1.
            DefaultChatListener.Instance.OnUpdated("global");
            Assert.Equal(1, model.GetBadgeState().Count);
        }

        [Fact]
        public void TabShowsItsStateFadesSelectsAndCallsBack()
        {
            var tab = TestGame.AddToUi<SocialTabButton>("UI/Fuse/Socials/SocialHub/SocialTabButton");
            StandInEngine.RunFrames(3);
            SocialTabButton clicked = null;
            var config = new SocialTabButton.Config(_hub.FindState("chat")) { OnClick = button => clicked = button };
            _manager.BeginListeningToSparxManagers();
            // This update is sent before the config is set. The tab still shows its count, so the
            // badge reads the model's state and does not count events itself.
            DefaultChatListener.Instance.OnUpdated("global");
            tab.SetConfig(config);
            StandInEngine.RunFrames(2);
            Func<string, string> label = path => tab.transform.Find(path).GetComponent<UILabel>().text;
            var badge = tab.transform.Find("BadgeContainer/SocialBadge(Clone)").gameObject;
            Assert.True(tab.gameObject.activeSelf);
            Assert.Equal("C", label("Content/Icon"));
            // The chat state's locText is cut short and ends with an ellipsis to fit the label.
            Assert.Equal("Alliance ch\u2026", label("Content/Label"));
            Assert.True(badge.activeSelf);
            Assert.Equal("1", label("BadgeContainer/SocialBadge(Clone)/Count"));
            DefaultChatListener.Instance.OnUpdated("global");
            // A later update on the child channel "global" raises the chat tab's badge from 1 to
            // 2.
            Assert.Equal("2", label("BadgeContainer/SocialBadge(Clone)/Count"));

            var root = tab.GetComponent<UIWidget>();
            Assert.Equal(0f, root.alpha);
            // Set up, the tab is still hidden: a plain toggle fades it in.
            tab.ToggleVisible(true, false);
            StandInEngine.RunFrames(2);
            Assert.InRange(root.alpha, 0.01f, 0.99f);
            StandInEngine.RunFor(0.5f);
            Assert.Equal(1f, root.alpha);

            TestGame.Touch("SocialTabButton(Clone)/Background");
            Assert.Same(tab, clicked);
            clicked = null;
            // Once the tab is selected its highlight fades in, and touches no longer call OnClick.
            tab.ToggleSelected(true);
            StandInEngine.RunFor(0.5f);
            Assert.Equal(1f, tab.transform.Find("Background/Highlight").GetComponent<UIWidget>().alpha);
            TestGame.Touch("SocialTabButton(Clone)/Background");
            Assert.Null(clicked);

            var subState = new SocialStateModelBase.SubStateInfo { SubStateID = "alliance", StateText = "Alliance", Badge = new SocialStateModelBase.BadgeState { Count = 5 } };
            // The copy constructor keeps the state and callback. The sub-state then replaces the
            // label and badge, with 5 taken from its BadgeState rather than from the model.
            tab.SetConfig(new SocialTabButton.Config(config) { SubStateInfo = subState });
            StandInEngine.RunFrames(2);
            Assert.Equal("alliance", tab.SubStateID);
            Assert.Equal("Alliance", label("Content/Label"));
            Assert.Equal("5", label("BadgeContainer/SocialBadge(Clone)/Count"));

            // A config for a disabled state deactivates the tab object straight away, with no
            // frames run.
            tab.SetConfig(new SocialTabButton.Config(_hub.FindState("friends")));
            Assert.False(tab.gameObject.activeSelf);
        }

        [Fact]
        public void ChatRowShowsItsMessageOnceReadyLaidOutBySender()
        {
            var row = TestGame.AddToUi<ChatItem>("UI/Fuse/Socials/SocialHub/WindowStates/Chat/ChatItem");
            var model = new ChatItemModel();
            row.AssignModel(model);
            StandInEngine.RunFrames(4);
            var rowWidget = row.GetComponent<UIWidget>();
            Assert.True(row.IsReady());
            // The row is ready after four frames but does not render until the model has source
            // data.
            Assert.False(rowWidget.isRendering);

            var message = row.transform.Find("MessageContainer/ChatItemMessage(Clone)/BG");
            var portrait = row.transform.Find("PortraitContainer/ChatItemPortrait(Clone)/BG");
            Func<string, UILabel> label = name => message.Find(name).GetComponent<UILabel>();
            // A uid of 7 is not the local user's 4242, so the row lays out as another player's
            // message. The timestamp is 7205 s old, which shows as "2h ago". The "atag" attribute
            // appears in brackets as the tag.
            model.SetSourceData(new EB.Sparx.ChatItem
            {
                uid = new Id(7), name = "Optimus", filtered = "Roll out", ts = EB.Time.Now - 2 * 3600 - 5,
                attributes = new Hashtable { { "atag", "AUT" } }
            });
            Assert.True(rowWidget.isRendering);
            Assert.Equal("Optimus", label("Header/Name").text);
            Assert.Equal("[AUT]", label("Header/Tag").text);
            Assert.Equal("2h ago", label("Header/Date").text);
            Assert.Equal("Roll out", label("Message").text);
            Assert.False(label("Icon").gameObject.activeSelf);
            // Someone else's message: portrait at the left edge, message at the right.
            Assert.Equal(-240f, portrait.position.x, 3);
            Assert.Equal(80f, message.position.x, 3);

            // This sender is the local user, so the layout mirrors: the message moves left and the
            // portrait right. The message is 90000 s (25 h) old, which shows as "1d ago". Having
            // no attributes hides the tag.
            model.SetSourceData(new EB.Sparx.ChatItem { uid = new Id(4242), name = "Bumblebee", filtered = "On my way", ts = EB.Time.Now - 90000 });
            Assert.Equal("1d ago", label("Header/Date").text);
            Assert.False(label("Header/Tag").gameObject.activeSelf);
            Assert.Equal(-80f, message.position.x, 3);
            Assert.Equal(240f, portrait.position.x, 3);
            // With both flags false, the largest-unit text for 25 hours is "1 day" and has no
            // "ago".
            Assert.Equal("1 day", model.GetLocalizedElapsedTimeInLargestUnits(false, false));

            model.SetSourceData(new EB.Sparx.ChatItem { uid = new Id(4242), name = "Bumblebee", filtered = "Here", ts = EB.Time.Now });
            Assert.Equal("now", label("Header/Date").text);
        }
    }
}
