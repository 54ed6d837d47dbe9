/*
 * Checks QuestsManager against canned server replies. Doc builds one JSON reply from a fixed login
 * section plus named sections; TestGame.Start connects with it, and TestGame.Serve swaps in the
 * reply that later refreshes read. The tests cover how quest lists are mirrored and kept across
 * refreshes, how AvX events reach listeners, and how the user's base is loaded and refreshed. They
 * also cover how quest details and quest starts come back, DifficultyRange, Layout and map
 * parsing, and the node-info tabs. StandInEngine.Reset runs in Dispose after every test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using EB.Sparx;
using SPD.UI;
using UnityEngine;
using Xunit;
using QuestsManager = Quests.QuestsManager;

namespace Game.Tests
{
    public class QuestsTests : IDisposable
    {
        /// <summary>
        /// Written with single quotes; Doc and Table turn every single quote into a double quote
        /// before parsing, so no value in these strings may contain an apostrophe.
        /// </summary>
        const string Login = "'login':{'serverTag':'qa-7','user':{'id':4242,'name':'Bumblebee'}},'tuning':{}";
        /// <summary>
        /// The quest store holds pve and AvE quests in active, one expired pve quest, the ave list
        /// and the three AvA phase lists, and every quest has a different uniqueId.
        /// </summary>
        const string Store = "{'active':[{'qid':'e9-0','uniqueId':8,'category':'AvE'},{'qid':'q1-0','uniqueId':7,'category':'pve','data':{'sid':'q1'}}]," +
            "'expired':[{'qid':'q0-0','uniqueId':3,'category':'pve'}],'ave':[{'qid':'e1-0','uniqueId':5,'category':'AvE','data':{'sid':'e1'}}]," +
            "'avaPlacement':[{'qid':'a1-0','uniqueId':11,'category':'AvA','phase':'placement','data':{'sid':'a1'}}]," +
            "'avaAttack':[{'qid':'a2-0','uniqueId':12,'category':'AvA','phase':'attack','data':{'sid':'a2'}}]," +
            "'avaDefend':[{'qid':'a3-0','uniqueId':13,'category':'AvA','phase':'defend','data':{'sid':'a3'}}]}";
        const string Details = "'questDetails':{'quests':[{'layout':{'type':'quests','category':'pve','id':'q1'},'category':'pve','sid':'q1'," +
            "'minDifficulty':1,'maxDifficulty':3,'map':{'start':{'buffs':['ID_BUFF_ATTACK']}}}]}";

        public void Dispose()
        {
            StandInEngine.Reset();
        }

        static string Doc(params string[] sections)
        {
            // The comma after the login section is added only when sections follow, so Doc() alone
            // is still a valid object; Doc("'quests':{}") gives
            // {"login":…,"tuning":{},"quests":{}}.
            return ("{" + Login + (sections.Length > 0 ? "," : "") + string.Join(",", sections) + "}").Replace('\'', '"');
        }

        static Hashtable Table(string json)
        {
            // The parse result is cast to Hashtable, so the text must be a JSON object.
            return (Hashtable)EB.JSON.Parse(json.Replace('\'', '"'));
        }

        static string Errors(System.Action action)
        {
            // Console.Error is swapped for a StringWriter while the action runs and restored in
            // finally, so even a throwing action leaves the stream as it was; everything written
            // is returned.
            var errors = new StringWriter();
            var saved = Console.Error;
            Console.SetError(errors);
            try { action(); } finally { Console.SetError(saved); }
            return errors.ToString();
        }

        [Fact]
        public void SyncMirrorsTheQuestStoreKeepingTheSameQuests()
        {
            TestGame.Start(Doc("'quests':" + Store));
            var manager = QuestsManager.Instance;

            // pveQuest comes from the pve entry in active, q1-0, not from the AvE entry e9-0
            // beside it; aveQuests comes only from the ave list.
            Assert.Equal("q1-0", manager.pveQuest.qid);
            Assert.Equal("q0-0", manager.pveExpiredQuest.qid);
            Assert.Equal("e1-0", Assert.Single(manager.aveQuests).qid);
            Assert.Equal("a1-0", Assert.Single(manager.avaPlacementQuests).qid);
            Assert.Equal("a2-0", Assert.Single(manager.avaAttackQuests).qid);

            var pve = manager.pveQuest;
            var aveList = manager.aveQuests;
            var ave = aveList[0];
            bool refreshed = false;
            // A refresh over the unchanged reply keeps the very same quest objects.
            manager.Refresh(success => refreshed = success);
            Assert.True(refreshed);
            Assert.Same(pve, manager.pveQuest);
            Assert.Same(ave, manager.aveQuests[0]);

            // Another run of the same quest is another quest; the list stays the same list.
            TestGame.Serve(Doc("'quests':" + Store.Replace("'uniqueId':5", "'uniqueId':6").Replace("'uniqueId':7", "'uniqueId':9")));
            // With uniqueIds 5→6 and 7→9, both quests are replaced by new objects, yet aveQuests
            // is still the instance held in aveList, so code holding it sees the new quest.
            manager.Refresh(success => refreshed = success);
            Assert.NotSame(pve, manager.pveQuest);
            Assert.NotSame(ave, manager.aveQuests[0]);
            Assert.Same(aveList, manager.aveQuests);

            // Disconnecting clears the pve quest and lists such as aveQuests and avaAttackQuests,
            // and sets the state to NotConnected.
            Hub.Instance.Disconnect(true);
            Assert.Null(manager.pveQuest);
            Assert.Empty(manager.aveQuests);
            Assert.Empty(manager.avaAttackQuests);
            Assert.Equal(SubSystemState.NotConnected, manager.State);
        }

        [Fact]
        public void AvaDefendQuestsAreTheDefendPhaseQuests()
        {
            // The avaDefendQuests reply carries the whole store, but only the defend-phase quest
            // a3-0 comes back.
            TestGame.Start(Doc("'quests':" + Store, "'avaDefendQuests':" + Store));

            List<Quests.ActiveQuest> defend = null;
            QuestsManager.Instance.GetAvaDefendQuests(Id.Null, (error, quests) => defend = quests);

            Assert.Equal("a3-0", Assert.Single(defend).qid);
        }

        [Fact]
        public void AnAvxEventNobodyListensToIsDropped()
        {
            TestGame.Start(Doc("'quests':" + Store, "'avxQuests':{'events':[{'event':'UserMove','qid':'e1-0','uniqueId':5}]}"));

            string result = "not called";
            // With no onAvxEvent listener the event is dropped, and the callback still reports
            // success with a null error.
            QuestsManager.Instance.ForceRefreshAvxQuests(error => result = error);

            Assert.Null(result);
        }

        [Fact]
        public void AvxEventsReachTheirQuestWithItsPlayerOrAreLogged()
        {
            // Three events arrive: QuestBegin with qid e1 and uniqueId 5, UserMove for the defend
            // quest a3-0, and UserJoin for a9-0, which matches no quest even though uniqueId 11
            // belongs to a1-0.
            TestGame.Start(Doc("'quests':" + Store, "'avxQuests':{'events':[{'event':'QuestBegin','qid':'e1','uniqueId':5,'user':{'id':1}}," +
                "{'event':'UserMove','qid':'a3-0','uniqueId':13,'user':{'id':2}},{'event':'UserJoin','qid':'a9-0','uniqueId':11}]}"));
            var manager = QuestsManager.Instance;
            var seen = new List<Tuple<Quests.AvxEvent, Quests.ActiveQuest, Quests.Player>>();
            manager.onAvxEvent += (avxEvent, quest, player) => seen.Add(Tuple.Create(avxEvent, quest, player));

            // Error output is captured so that the log line for the unmatched event can be
            // checked.
            var errors = Errors(() => manager.ForceRefreshAvxQuests(error => { }));

            Assert.Equal(2, seen.Count);
            Assert.Equal(Quests.AvxEvent.QuestBegin, seen[0].Item1);
            // The QuestBegin event, whose qid is e1, still reaches the stored AvE quest e1-0 with
            // uniqueId 5, and it comes with a player built from its user.
            Assert.Same(manager.aveQuests[0], seen[0].Item2);
            Assert.NotNull(seen[0].Item3);
            Assert.Equal(Quests.AvxEvent.UserMove, seen[1].Item1);
            Assert.Equal("a3-0", seen[1].Item2.qid);
            // The third event reaches no listener and is logged instead, with its category and
            // qid.
            Assert.Contains("Could not find active quest for category AvA, qid a9-0", errors);
        }

        [Fact]
        public void ConnectLoadsTheUsersBaseAndMarksItOutOfDateWhenItChanges()
        {
            TestGame.Start(Doc("'quests':{}", "'userBase':{'base':{'qid':'base-1','uniqueId':1,'data':{'theme':'Desert'}}}"));
            var manager = QuestsManager.Instance;
            Assert.Equal(SubSystemState.Connected, manager.State);
            Assert.Equal("Desert", manager.userBase.data.theme);
            // A freshly loaded base is not out of date.
            Assert.False(manager.isUserBaseOutOfDate);

            bool changed = false;
            manager.onUserBaseChanged += () => changed = true;
            TestGame.Serve(Doc("'userBase':{'base':{'qid':'base-2','uniqueId':2}}"));
            string result = "not called";
            // A changed base raises onUserBaseChanged and replaces userBase, and the callback gets
            // a null error.
            manager.RefreshUserBase((error, userBase) => result = error);
            Assert.Null(result);
            Assert.True(changed);
            Assert.Equal("base-2", manager.userBase.qid);

            TestGame.Serve(Doc("'userBase':{}"));
            // An empty userBase reply is an error, and the previous base, base-2, is kept.
            manager.RefreshUserBase((error, userBase) => result = error);
            Assert.Equal("User has no active base!", result);
            Assert.Equal("base-2", manager.userBase.qid);

            // With the base submanager disconnected, the refresh fails with its own message.
            Hub.Instance.BaseManager.Disconnect(true);
            manager.RefreshUserBase((error, userBase) => result = error);
            Assert.Equal("No user base submanager!", result);
        }

        [Fact]
        public void AfterAnAccountSwitchABaseChangeIsHeardOnce()
        {
            // The same switchUid section goes into both replies, so the account switch and the
            // later refresh both see user 77.
            const string Switch = "'switchUid':{'user':{'id':77,'name':'Jazz'}}";
            TestGame.Start(Doc("'quests':{}", Switch, "'userBase':{'base':{'qid':'base-1','uniqueId':1}}"));
            Hub.Instance.LoginManager.SwitchUid(new Id(77), error => Assert.Null(error));
            int changes = 0;
            QuestsManager.Instance.onUserBaseChanged += () => changes++;

            TestGame.Serve(Doc("'quests':{}", Switch, "'userBase':{'base':{'qid':'base-2','uniqueId':2}}"));
            QuestsManager.Instance.RefreshUserBase((error, userBase) => Assert.Null(error));
            // The change from base-1 to base-2 is reported exactly once after the switch.
            Assert.Equal(1, changes);
        }

        [Fact]
        public void QuestRequestsGetDetailsAndBeginQuests()
        {
            TestGame.Start(Doc("'quests':{}", Details, "'beginQuest':{'active':[{'qid':'q1-0','uniqueId':7,'category':'pve'}]}",
                "'beginAveQuest':{'ave':[{'qid':'e1-0','uniqueId':5,'category':'AvE'}]}"));
            var manager = QuestsManager.Instance;

            string result = null;
            Quests.Summary summary = null;
            // A quest layout with category pve and id q1 yields the summary for q1 from the
            // questDetails reply.
            manager.GetQuestDetails(new Quests.Layout(Quests.Layout.TYPE_QUEST, "pve", "q1"), (error, s, map) => summary = s);
            Assert.Equal("q1", summary.sid);
            // An empty id is rejected with Invalid layout and a user-base layout type with
            // Unsupported layout type, both passed as the error argument.
            manager.GetQuestDetails(new Quests.Layout(Quests.Layout.TYPE_QUEST, "pve", ""), (error, s, map) => result = error);
            Assert.Equal("Invalid layout", result);
            manager.GetQuestDetails(new Quests.Layout(Quests.Layout.TYPE_USER_BASE, "pve", "q1"), (error, s, map) => result = error);
            Assert.Equal("Unsupported layout type", result);

            Quests.ActiveQuest begun = null;
            // The started pve quest becomes manager.pveQuest itself, as Assert.Same checks.
            manager.BeginPveQuest(summary, new List<string> { "optimus" }, (error, quest) => begun = quest);
            Assert.Equal("q1-0", begun.qid);
            Assert.Same(manager.pveQuest, begun);

            var cost = new List<RedeemerItem> { new RedeemerItem("gs", "energy", 10) };
            // Difficulty 4 is above the summary's maxDifficulty of 3 and is refused; 3 is accepted
            // and returns the list from beginAveQuest.
            manager.BeginAveQuest(summary, 4, cost, (error, quests) => result = error);
            Assert.Equal("Invalid difficulty parameter", result);
            List<Quests.ActiveQuest> aveQuests = null;
            manager.BeginAveQuest(summary, 3, cost, (error, quests) => aveQuests = quests);
            Assert.Equal("e1-0", Assert.Single(aveQuests).qid);
        }

        [Fact]
        public void DifficultyRangeScalesCostRewardsAndScores()
        {
            // The linear curve runs from (0,0) to (4,8), so it reads twice its input.
            var curves = new Dictionary<string, CurveData> { { "linear", new CurveData(Table("{'points':[{'x':0,'y':0},{'x':4,'y':8}]}")) } };
            var range = new Quests.DifficultyRange();
            Assert.True(range.Deserialize(curves, Table("{'min':2,'max':6,'cost':[{'base':{'type':'gs','data':'energy','quantity':10},'curve':'linear'}]," +
                "'completionRewards':[{'base':{'type':'gs','data':'gold','quantity':-3},'curve':'linear'}]," +
                "'recommendedPartyPI':{'base':1000,'curve':'linear'},'points':{'base':10,'curve':'linear'},'pointMultiplierDisplay':{'base':1.5,'curve':'linear'}}")));

            // Every expected value matches the field's base plus the curve read at difficulty
            // minus min: cost at 4 is 10 + curve(2) = 14, party PI at 3 is 1000 + 2, points at 6
            // are 10 + 8, and the multiplier at 3 is 1.5 + 2.
            var cost = Assert.Single(range.GetCost(4));
            Assert.Equal("energy", cost.Data);
            Assert.Equal(14, cost.Quantity);
            // At difficulty 2 the gold reward is -3 + 0 and none comes back; at 6 it is -3 + 8 =
            // 5.
            Assert.Empty(range.GetCompletionRewards(2));
            Assert.Equal(5, Assert.Single(range.GetCompletionRewards(6)).Quantity);
            // With no masteryRewards in the table, the list is empty.
            Assert.Empty(range.GetMasteryRewards(6));
            Assert.Equal(1002, range.GetRecommendedPartyPI(3));
            Assert.Equal(18, range.GetPoints(6));
            Assert.Equal(3.5f, range.GetMultiplier(3));

            // A field naming a curve that is not in the dictionary, steep, makes Deserialize
            // return false.
            Assert.False(new Quests.DifficultyRange().Deserialize(curves, Table("{'min':1,'max':2,'points':{'base':1,'curve':'steep'}}")));
        }

        [Fact]
        public void LayoutsAndMapTilesAreBuiltFromServerTables()
        {
            var layout = new Quests.Layout(Table("{'type':'quests','hash':'h1','setId':'s1','setName':'Story','category':'pve','id':'q1'}"));
            Assert.Equal("quests|h1|s1|Story|pve|q1", string.Join("|", layout.type, layout.hash, layout.setId, layout.setName, layout.category, layout.id));

            TestGame.Start(Doc("'quests':{}", Details));
            Quests.Map map = null;
            QuestsManager.Instance.GetQuestDetails(layout, (error, summary, m) => map = m);
            // The map in questDetails has only a start section, so endTile is null and the start
            // tile holds the single buff ID_BUFF_ATTACK.
            Assert.Equal("ID_BUFF_ATTACK", Assert.Single(map.startTile.buffs));
            Assert.Null(map.endTile);
        }

        /// <summary>
        /// Builds Layout/&lt;T name&gt;/Contents with a TView component and one child per part
        /// name; an Icon part gets a UISprite and every other part a UILabel, and T is added last,
        /// after its children exist.
        /// </summary>
        static T Tab<T, TView>(EBGWidgetContainer layout, params string[] parts) where T : ExpandableTabNodeInfo where TView : Component
        {
            var tab = new GameObject(typeof(T).Name);
            tab.transform.parent = layout.transform;
            var contents = new GameObject("Contents");
            contents.transform.parent = tab.transform;
            contents.AddComponent<TView>();
            foreach (var part in parts)
            {
                var child = new GameObject(part);
                child.transform.parent = contents.transform;
                if (part == "Icon") child.AddComponent<UISprite>(); else child.AddComponent<UILabel>();
            }
            return tab.AddComponent<T>();
        }

        [Fact]
        public void NodeInfoTabsFillTheirViewsAndShowOnceInitialized()
        {
            // The chests table maps chest_gold to the sprite name chest_gold_art, which the chest
            // tab shows.
            TestGame.Start(Doc("'quests':{'chests':{'chest_gold':'chest_gold_art'}}"));
            var layout = new GameObject("Layout").AddComponent<EBGWidgetContainer>();
            var tile = new Quests.MapTile();
            tile.Read(Table("{'buffs':['ID_BUFF_ATTACK','ID_BUFF_SHIELD']}"));

            Tab<BuffTabNodeInfo, BuffsView>(layout, "Heading", "Buffs").Open(new NodeInfoPopup.NodeInfoData(new NodeInfoPopup.NodeInfoData.BuffDataClass
            {
                Tile = tile, GetNodeControllerForTile = t => layout.gameObject, DisplayType = "ID_NODE_BUFFS"
            }), layout);
            Tab<ChestTabNodeInfo, ChestStats>(layout, "Icon", "Quantity").Open(new NodeInfoPopup.NodeInfoData(new NodeInfoPopup.NodeInfoData.ChestDataClass
            {
                Tile = tile, ChestData = new RedeemerItem("chest", "chest_gold", 2)
            }), layout);
            Tab<HeroTabNodeInfo, CharacterStatsPanel>(layout, "Name", "Rating").Open(new NodeInfoPopup.NodeInfoData(new NodeInfoPopup.NodeInfoData.ActorDataClass
            {
                Tile = tile, Actor = new HeroData { blueprintId = "optimus", heroRating = 1200 }
            }), layout);
            // Right after Open, the hero tab's contents are still hidden; they show only once
            // frames have run.
            Assert.False(layout.transform.Find("HeroTabNodeInfo/Contents").gameObject.activeSelf);
            StandInEngine.RunFrames(3);

            string Text(string path) => layout.transform.Find(path).GetComponent<UILabel>().text;
            // The buff tab lists the tile's buffs one per line; the chest tab shows the quantity
            // as x2 and the hero tab shows the rating as text.
            Assert.Equal("ID_BUFF_ATTACK\nID_BUFF_SHIELD", Text("BuffTabNodeInfo/Contents/Buffs"));
            Assert.Equal("chest_gold_art", layout.transform.Find("ChestTabNodeInfo/Contents/Icon").GetComponent<UISprite>().spriteName);
            Assert.Equal("x2", Text("ChestTabNodeInfo/Contents/Quantity"));
            Assert.Equal("1200", Text("HeroTabNodeInfo/Contents/Rating"));
            // After three frames, every tab's Contents is active.
            foreach (Transform tab in layout.transform)
            {
                Assert.True(tab.Find("Contents").gameObject.activeSelf, tab.name);
            }
        }
    }
}
