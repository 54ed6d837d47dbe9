/*
 * Tests the BT behaviour-tree runtime through a BehaviorTree component. Trees are loaded from
 * compact JSON, run with Execute, and checked through the blackboard and the tick's debug trace.
 * Load and Run are the shared path: Load sets SerializedData, calls Reset to build the nodes and
 * turns on debug logging. Run then reads the root's status from that trace, so it needs
 * LogDebugInfo left on. Other tests edit trees in code and reload them, copy subtrees, read node
 * metadata, and check blackboard variables and timers. xUnit disposes the class after each test,
 * so StandInEngine.Reset runs between tests.
 */
using System;
using System.Collections.Generic;
using BT;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BehaviorTreeTests : IDisposable
    {
        /// <summary>
        /// A one-node tree in the loader's short keys: t is the node type, n its fields and c its
        /// children. The test that uses it sets x to 3 and expects sum to be 5. So field a, with t
        /// 1 and v, contributes its fixed 2. Field b, with t 0 and k, contributes the blackboard
        /// value of x. The result goes under the key named by r.
        /// </summary>
        private const string AddFloatJson = "{\"t\":\"ActionNode_AddFloat\",\"n\":{\"id\":1,\"a\":{\"t\":1,\"v\":2},\"b\":{\"t\":0,\"k\":\"x\"},\"r\":\"sum\"},\"c\":[]}";

        /// <summary>
        /// A node that never finishes: Tick always returns Running. Opens and Closes count how
        /// often the base class calls Open and Close, so a test can see when the node is opened and
        /// when it is closed.
        /// </summary>
        public class RunningNode : Node
        {
            public int Opens;
            public int Closes;

            protected override void Open(BT.Tick tick)
            {
                this.Opens++;
            }

            protected override NodeStatus Tick(BT.Tick tick)
            {
                return NodeStatus.Running;
            }

            protected override void Close(BT.Tick tick)
            {
                this.Closes++;
            }
        }

        /// <summary>
        /// xUnit creates and disposes an instance per test, so this reset runs after every test in
        /// the class.
        /// </summary>
        public void Dispose()
        {
            StandInEngine.Reset();
        }

        /// <summary>
        /// Builds a fresh tree component on its own GameObject. Reset must come after
        /// SerializedData is set, because the tests read Root straight after Load.
        /// </summary>
        private static BehaviorTree Load(string json)
        {
            var tree = new GameObject("AI").AddComponent<BehaviorTree>();
            tree.SerializedData = json;
            tree.Reset();
            // Run reads its result from the debug trace, which stays empty while logging is off.
            tree.Tick.LogDebugInfo = true;
            return tree;
        }

        /// <summary>
        /// Execute(dt) returns nothing; the root reports its status last in the debug trace.
        /// </summary>
        private static NodeStatus Run(BehaviorTree tree, float dT = 0.1f)
        {
            tree.Execute(dT);
            List<NodeDebugResult> log = tree.Tick.GetDebugResult();
            // If the trace is empty, the index is -1 and the List indexer throws
            // ArgumentOutOfRangeException instead of returning a status.
            return log[log.Count - 1].Status;
        }

        [Fact]
        public void LoadedTreeRunsAndWritesTheBlackboard()
        {
            var tree = Load(AddFloatJson);
            tree.Blackboard.SetFloat("x", 3f);
            tree.Awaken();

            // With x at 3, the node adds its constant 2 and stores 5 under sum, reporting Success.
            Assert.Equal(NodeStatus.Success, Run(tree));
            Assert.Equal(5f, tree.Blackboard.GetFloat("sum"));
        }

        [Fact]
        public void RunningRootStaysOpenUntilTheTreeStops()
        {
            // Empty data loads no nodes, so the first AddNode with a null parent becomes the root,
            // which the cast and the Running status confirm.
            var tree = Load(string.Empty);
            var root = (RunningNode)tree.AddNode(null, typeof(RunningNode));

            Assert.Equal(NodeStatus.Running, Run(tree));
            // A second Execute on a node that is still Running does not reopen it, so Opens stays
            // at 1.
            tree.Execute(0.1f);
            Assert.True(root.IsOpen());
            Assert.Equal(1, root.Opens);

            // StopExecution closes the running root exactly once. The last line shows that AddNode
            // with a null parent returns null while the tree already has a root.
            tree.StopExecution();
            Assert.False(root.IsOpen());
            Assert.Equal(1, root.Closes);
            Assert.Null(tree.AddNode(null, typeof(RunningNode)));
        }

        [Fact]
        public void EditedTreeSavesAndLoadsBack()
        {
            var tree = new GameObject("AI").AddComponent<BehaviorTree>();
            // The tree is built as a root with children check and add, plus gone under add, before
            // it is edited and saved.
            var root = tree.AddNode(null, typeof(ActionNode_AddFloat));
            var check = tree.AddNode(root, typeof(ConditionNode_CheckTrigger));
            var add = (ActionNode_AddFloat)tree.AddNode(root, typeof(ActionNode_AddFloat));
            var gone = tree.AddNode(add, typeof(ActionNode_AddFloat));
            check.Comment = "wall";
            add.A = new FloatVar(4f);
            add.ResultKey = "r";

            // As the reload shows, the replacement keeps the old node's Id and Comment. Its own
            // fields start at their defaults, for example PlayerControllerKey "Self".
            tree.ReplaceNode(check, typeof(ActionNode_UpdateWallHitTrigger));
            // MoveNode puts the moved node at the target's index. Here add goes to index 0 and the
            // replaced node shifts to index 1.
            tree.MoveNode(add, root[0]);
            // Removing gone leaves add with no children, which the reload checks with ChildCount
            // 0.
            tree.RemoveNode(gone);
            // Serialize writes SerializedData, which Load then turns back into a new tree through
            // Reset.
            tree.Serialize();

            var loaded = Load(tree.SerializedData).Root;
            Assert.IsType<ActionNode_AddFloat>(loaded);
            Assert.Equal(2, loaded.ChildCount);
            var loadedAdd = Assert.IsType<ActionNode_AddFloat>(loaded[0]);
            Assert.Equal(add.Id, loadedAdd.Id);
            Assert.Equal(0, loadedAdd.ChildCount);
            Assert.Equal(VariableType.Constant, loadedAdd.A.Type);
            Assert.Equal(4f, loadedAdd.A.Value);
            Assert.Equal("r", loadedAdd.ResultKey);
            var wall = Assert.IsType<ActionNode_UpdateWallHitTrigger>(loaded[1]);
            Assert.Equal(check.Id, wall.Id);
            Assert.Equal("wall", wall.Comment);
            Assert.Equal("Self", wall.PlayerControllerKey);
        }

        [Fact]
        public void NodesAddedAfterLoadingGetFreshIds()
        {
            var tree = Load(AddFloatJson);
            var first = tree.AddNode(tree.Root, typeof(ConditionNode_CheckTrigger));
            var second = tree.AddNode(tree.Root, typeof(ConditionNode_CheckTrigger));

            // Nodes added after loading must not reuse the loaded root's Id of 1.
            Assert.NotEqual(tree.Root.Id, first.Id);
            Assert.NotEqual(tree.Root.Id, second.Id);
            // first sits at index 0 and second at index 1. Moving second onto first puts second at
            // index 0.
            tree.MoveNode(second, first);
            Assert.Same(second, tree.Root[0]);
        }

        [Fact]
        public void SubTreeIsTheCachedInstanceThenCopies()
        {
            // The source root has one CheckTrigger child whose trigger key, in field a, is hit.
            var source = Load("{\"t\":\"ActionNode_AddFloat\",\"n\":{\"id\":1},\"c\":[{\"t\":\"ConditionNode_CheckTrigger\",\"n\":{\"id\":2,\"a\":\"hit\"}}]}");
            var host = new GameObject("Host").AddComponent<BehaviorTree>();

            var first = host.CreateSubTree(source);
            var second = host.CreateSubTree(source);

            // Each call returns its own root and child objects. The second copy still carries
            // TriggerKey hit, and its child's Parent is that copy.
            Assert.NotSame(first, second);
            Assert.NotSame(first[0], second[0]);
            Assert.Equal("hit", ((ConditionNode_CheckTrigger)second[0]).TriggerKey);
            Assert.Same(second, second[0].Parent);
        }

        [Fact]
        public void BlackboardKeepsObjectsFloatsAndTimers()
        {
            // Field a names the timer key cd, and field b has type 2 with no key. With cd at 0.75
            // after the tick, the range check on sum leaves b room to add between 0 and 1.
            var tree = Load("{\"t\":\"ActionNode_AddFloat\",\"n\":{\"id\":1,\"a\":{\"t\":3,\"k\":\"cd\"},\"b\":{\"t\":2},\"r\":\"sum\"}}");
            var board = tree.Blackboard;
            board.StartTimer("cd", 2f);
            // Starting cd again restarts it at 1 second instead of 2, so after a 0.25 step it
            // reads 0.75.
            board.StartTimer("cd", 1f);
            board.Set("name", "Ada");
            board.SetFloat("n", 2.9f);

            // The 0.25 passed to Execute is also the step that advances the blackboard timers.
            Assert.Equal(NodeStatus.Success, Run(tree, 0.25f));
            Assert.InRange(board.GetFloat("sum"), 0.75f, 1.75f);
            Assert.Equal(0.75f, board.GetTimerValue("cd"));
            // One more second takes cd past zero. The timer is then gone and its value reads as 0.
            board.UpdateTimers(1f);
            Assert.Null(board.GetTimer("cd"));
            Assert.Equal(0f, board.GetTimerValue("cd"));

            Assert.Equal("Ada", new StringVar { Type = VariableType.Blackboard, Key = "name" }.GetValue(board));
            // The stored 2.9 reads as the int 2, truncated rather than rounded, and as the bool
            // true.
            Assert.Equal(2, new IntVar { Type = VariableType.Blackboard, Key = "n" }.GetValue(board));
            Assert.True(new BoolVar { Type = VariableType.Blackboard, Key = "n" }.GetValue(board));
            var flag = new BoolVar { Type = VariableType.Blackboard, Key = "flag" };
            // A bool written through a BoolVar is stored as a float, here 1 for true.
            flag.SetValue(board, true);
            Assert.Equal(1f, board.GetFloat("flag"));
            var random = new FloatVar { Type = VariableType.Random, Value = 9f };
            // SetValue on a variable of type Random leaves its Value at 9.
            random.SetValue(board, 5f);
            Assert.Equal(9f, random.Value);

            board.StartTimer("cd", 1f);
            // Clear removes the keys and also the running timers, so cd reads as 0 afterwards.
            board.Clear();
            Assert.Empty(board.GetKeys());
            Assert.Equal(0f, board.GetTimerValue("cd"));
        }

        [Fact]
        public void DebugTraceRecordsEachNodeOnlyWhileLogging()
        {
            // An unknown type name loads as a node that reports Error when ticked. With no
            // children, the trace holds only the root's entry.
            var tree = Load("{\"t\":\"NoSuchNode\",\"n\":{\"id\":4},\"c\":[]}");

            Assert.Equal(NodeStatus.Error, Run(tree));
            NodeDebugResult result = Assert.Single(tree.Tick.GetDebugResult());
            Assert.Same(tree.Root, result.Node);
            Assert.Equal(NodeStatus.Error, result.Status);
            tree.Tick.DrawResultLog();

            // With logging off, Execute still runs but leaves the trace empty.
            tree.Tick.LogDebugInfo = false;
            tree.Execute(0.1f);
            Assert.Empty(tree.Tick.GetDebugResult());
        }

        [Fact]
        public void NodeHelperDescribesEveryNodeType()
        {
            // Metadata is rebuilt before it is read. Keying by Type means a repeated type would
            // keep the last entry seen.
            NodeHelper.RefereshNodeTypeMetadata();
            var all = new Dictionary<Type, NodeTypeMetadata>();
            NodeHelper.ForeachNodeTypeMetadata(m => all[m.Type] = m);

            NodeTypeMetadata add = all[typeof(ActionNode_AddFloat)];
            Assert.Equal("Action/Add Float", add.Path);
            Assert.Contains("ResultKey", add.Fields.Keys);
            Assert.Contains("Id", add.Fields.Keys);
            // A fresh ActionNode_AddFloat takes no children, and its field list includes Id. The
            // invalid-node type is marked Hidden, and a non-node type has no metadata.
            Assert.False(add.CanAddMoreChildren(new ActionNode_AddFloat()));
            Assert.True(all[typeof(InternalNode_Invalid)].Hidden);
            Assert.Null(NodeHelper.GetNodeTypeMetadata(typeof(string)));
        }

        [Fact]
        public void CheckTriggerFiresOnceOnExactlyOne()
        {
            var tree = Load("{\"t\":\"ConditionNode_CheckTrigger\",\"n\":{\"id\":1,\"a\":\"hit\"}}");
            tree.Blackboard.SetFloat("hit", 1f);

            // Exactly 1 under hit succeeds and resets it to 0, so the next run fails. A value of
            // 0.5 does not count as set.
            Assert.Equal(NodeStatus.Success, Run(tree));
            Assert.Equal(0f, tree.Blackboard.GetFloat("hit", -1f));
            Assert.Equal(NodeStatus.Failure, Run(tree));
            tree.Blackboard.SetFloat("hit", 0.5f);
            Assert.Equal(NodeStatus.Failure, Run(tree));
        }

        [Fact]
        public void WallHitTriggerFollowsWallContactAndResetsOnAwaken()
        {
            // Field p names the blackboard key that holds the PlayerController, here Opponent.
            var tree = Load("{\"t\":\"ActionNode_UpdateWallHitTrigger\",\"n\":{\"id\":1,\"p\":\"Opponent\"}}");
            tree.Awaken();
            // While nothing is stored under Opponent, the node reports Error.
            Assert.Equal(NodeStatus.Error, Run(tree));

            tree.Blackboard.Set("Opponent", new GameObject("Fighter").AddComponent<PlayerController>());
            tree.Blackboard.SetFloat("TimePinnedAgainstWall", 0.5f);
            tree.Awaken();
            // With a controller in place and TimePinnedAgainstWall at 0.5, the node succeeds and
            // sets WallHit to 1.
            Assert.Equal(NodeStatus.Success, Run(tree));
            Assert.Equal(1f, tree.Blackboard.GetFloat("WallHit"));

            tree.Sleep();
            // Sleep followed by Awaken puts WallHit back to 0. The next Execute sets it again,
            // because the pinned time is still positive.
            tree.Awaken();
            Assert.Equal(0f, tree.Blackboard.GetFloat("WallHit"));
            tree.Execute(0.1f);
            Assert.Equal(1f, tree.Blackboard.GetFloat("WallHit"));

            tree.Blackboard.SetFloat("TimePinnedAgainstWall", 0f);
            // A pinned time of 0 clears WallHit on the next tick.
            tree.Execute(0.1f);
            Assert.Equal(0f, tree.Blackboard.GetFloat("WallHit"));
        }

        [Fact]
        public void LoadingReplacesUnknownTypesAndDropsUnusableNodes()
        {
            // The root type is unknown and it has four children. Child 2 is muted by m and has its
            // own child 3. The second child has no n. The third has an id that is not a number.
            // Child 6 has a constant a of 1.5.
            var tree = Load("{\"t\":\"NoSuchNode\",\"n\":{\"id\":1},\"c\":[" +
                "{\"t\":\"ConditionNode_CheckTrigger\",\"n\":{\"id\":2,\"m\":true},\"c\":[{\"t\":\"ActionNode_AddFloat\",\"n\":{\"id\":3}}]}," +
                "{\"t\":\"ActionNode_AddFloat\"}," +
                "{\"t\":\"ActionNode_AddFloat\",\"n\":{\"id\":\"five\"}}," +
                "{\"t\":\"ActionNode_AddFloat\",\"n\":{\"id\":6,\"a\":{\"t\":1,\"v\":1.5}}}]}");

            // The unknown root becomes InternalNode_Invalid. The muted child, the one without node
            // data and the one with a text id are dropped, leaving only id 6.
            Assert.IsType<InternalNode_Invalid>(tree.Root);
            var kept = Assert.IsType<ActionNode_AddFloat>(Assert.Single(tree.Root.GetChildren()));
            Assert.Equal(6, kept.Id);
            Assert.Equal(1.5f, kept.A.Value);

            // Passed true, Deserialize keeps the muted node and its child 3, which the normal load
            // dropped.
            var muted = Serialization.Deserialize(tree.SerializedData, true)[0];
            Assert.True(muted.Muted);
            Assert.Equal(3, muted[0].Id);
        }

        [Fact]
        public void ShuffleKeepsEveryElementWhenRandomGivesOne()
        {
            // Seeding Unity's random generator makes the shuffle repeat the same order on every
            // run.
            UnityEngine.Random.InitState(24917099);

            int[] shuffled = BehaviorTreeHelper.Shuffle(new[] { 1, 2 });

            // Sorting before comparing checks that no element was lost or duplicated, whatever
            // order Shuffle chose.
            Array.Sort(shuffled);
            Assert.Equal(new[] { 1, 2 }, shuffled);
        }
    }
}
