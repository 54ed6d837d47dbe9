/*
 * Carries per-run execution state for one tree: its clock and delta time, its blackboard, a stack
 * of nodes opened and not yet closed, and optional debug logs. BehaviorTree.Execute calls PreTick
 * before the root runs. Node.Execute calls EnterNode, OpenNode, TickNode, ReportNodeStatus and
 * ExitNode around each node. PostTick then prunes nodes that closed, and CloseOpenNodes force
 * closes whatever remains. The Draw methods use GUILayout, so they only work when called during
 * OnGUI.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

namespace BT
{
    /// <summary>
    /// The status one node reported during a tick, kept for the debug views.
    /// </summary>
    public class NodeDebugResult
    {
        public NodeDebugResult(Node node, NodeStatus status)
        {
            this.Node = node;
            this.Status = status;
        }

        public Node Node { get; private set; }

        public NodeStatus Status { get; private set; }
    }

    public class Tick
    {
        public Tick(BehaviorTree tree, Blackboard blackboard)
        {
            this.Tree = tree;
            this.Blackboard = blackboard;
            this.Time = 0.0f;
            this.PreviousTime = 0.0f;
            this._openNodes = new EB.Collections.Stack<Node>();
            this._resultLog = new List<NodeDebugResult>();
            this._errorLog = new List<NodeDebugResult>();
            this._errorCount = 0;

            if (this.LogDebugInfo)
            {
                NodeHelper.RefereshNodeTypeMetadata();
            }
        }

        public BehaviorTree Tree { get; private set; }

        public Blackboard Blackboard { get; private set; }

        public float Time { get; private set; }
        
        public float PreviousTime { get; private set; }

        public float DeltaTime { get; private set; }

        /// <summary>
        /// Turning logging off clears the per-tick result log; the error log is kept until Reset.
        /// </summary>
        public bool LogDebugInfo
        {
            get
            {
                return this._logDebugInfo;
            }

            set
            {
                if (value != this._logDebugInfo)
                {
                    this._logDebugInfo = value;
                    if (!value)
                    {
                        this._resultLog.Clear();
                    }
                }
            }
        }
        
        /// <summary>
        /// Rewinds the clock to zero, keeping the old time in PreviousTime. The open stack is
        /// cleared without closing its nodes, so callers close them first, as StopExecution does.
        /// </summary>
        public void Reset()
        {
            this._nodeCount = 0;
            this._hasErrorNode = false;
            this.PreviousTime = this.Time;
            this.Time = 0.0f;
            this._openNodes.Clear();
            this._resultLog.Clear();
            this._errorLog.Clear();
            this._errorCount = 0;

            if (this.LogDebugInfo)
            {
                this._resultLog.Clear();
            }
        }

        /// <summary>
        /// Time accumulates deltas. Example: Time 1.0 and dT 0.016 give PreviousTime 1.0 and Time
        /// 1.016. Blackboard timers advance here, before any node runs this frame.
        /// </summary>
        public void PreTick(float dT)
        {
            this._nodeCount = 0;
            this._hasErrorNode = false;
            this.PreviousTime = this.Time;
            this.Time += dT;
            this.DeltaTime = dT;
            if (this.LogDebugInfo)
            {
                this._resultLog.Clear();
            }

            this.Blackboard.UpdateTimers(dT);
        }

        /// <summary>
        /// Reverse index order keeps RemoveAt from skipping entries. Nodes still Running stay on
        /// the stack for the next frame.
        /// </summary>
        public void PostTick()
        {
            for (int index = this._openNodes.Count - 1; index >= 0; index--)
            {
                Node node = this._openNodes[index];
                if (!node.IsOpen())
                {
                    this._openNodes.RemoveAt(index);
                }
            }
        }

        public void EnterNode(Node node)
        {
            this._nodeCount++;
        }

        public void OpenNode(Node node)
        {
            this._openNodes.Push(node);
        }

        public void TickNode(Node node)
        {
        }

        /// <summary>
        /// Only the first Error in a frame enters the error log, since _hasErrorNode is reset in
        /// PreTick. _errorCount therefore counts frames with an error and grows until Reset.
        /// </summary>
        public void ReportNodeStatus(Node node, NodeStatus status)
        {
            if (this.LogDebugInfo)
            {
                NodeDebugResult debugResult = new NodeDebugResult(node, status);
                if (!this._hasErrorNode && status == NodeStatus.Error)
                {
                    this._errorLog.Add(debugResult);
                    this._hasErrorNode = true;
                    this._errorCount++;
                }

                this._resultLog.Add(debugResult);
            }
        }

        public void ExitNode(Node node)
        {
        }
        
        /// <summary>
        /// Each node gets its Close hook through ForceClose, in reverse index order, before the
        /// stack is emptied.
        /// </summary>
        public void CloseOpenNodes()
        {
            if (this._openNodes.Count > 0)
            {
                for (int index = this._openNodes.Count - 1; index >= 0; index--)
                {
                    Node node = this._openNodes[index];
                    node.ForceClose(this);
                }

                this._openNodes.Clear();
            }
        }

        /// <summary>
        /// Live list, cleared at the start of each logged tick.
        /// </summary>
        public List<NodeDebugResult> GetDebugResult()
        {
            return this._resultLog;
        }

        public void DrawGUI()
        {
            var builder = new StringBuilder();
            for (int index = 0; index < this._openNodes.Count; index++)
            {
                builder.AppendLine(string.Format("{0}: {1}, <b>id</b> = {2}, owner = {3}", index, this._openNodes[index].GetType(), this._openNodes[index].Id, this._openNodes[index].Owner.name));
            }
            GUILayout.Label(builder.ToString());
        }

        /// <summary>
        /// _maxNodeCount is the largest number of nodes entered in one tick, updated only when this
        /// is drawn. Only the first Running entry in log order is coloured yellow.
        /// </summary>
        public void DrawResultLog()
        {
            this._maxNodeCount = Mathf.Max(this._maxNodeCount, this._nodeCount);
            GUILayout.Label("Execution Stack: (Open Nodes = " + this._openNodes.Count + ", MaxEx = " + this._maxNodeCount + ")");

            StringBuilder builder = new StringBuilder();
            bool hasRunningNode = false;
            for (int index = 0; index < this._resultLog.Count; index++)
            {
                NodeDebugResult result = this._resultLog[index];
                NodeStatus status = result.Status;
                string logMessage = GetFormattedNodeString(result);
                if (status == NodeStatus.Running)
                {
                    if (!hasRunningNode)
                    {
                        logMessage = "<color=yellow>" + logMessage + "</color>";
                    }
                    hasRunningNode = true;
                }

                builder.AppendLine(logMessage);
            }

            GUILayout.Label(builder.ToString());
            GUILayout.Label("Errors = " + this._errorCount + string.Empty);
            if (this._errorCount > 0)
            {
                builder = new StringBuilder();
                for (int index = 0; index < this._errorLog.Count; index++)
                {
                    NodeDebugResult result = this._errorLog[index];
                    string logMessage = GetFormattedNodeString(result);
                    builder.AppendLine(logMessage);                
                }

                GUILayout.Label(builder.ToString());
            }
        }

        /// <summary>
        /// Example: friendly name "Wait", no params, comment "x", Id 5, owner named "Agent" and
        /// status Running give "[5] Wait (x) , owner = Agent, Running".
        /// </summary>
        private string GetFormattedNodeString(NodeDebugResult nodeDebugResult)
        {
            Node node = nodeDebugResult.Node;
            NodeStatus status = nodeDebugResult.Status;
            NodeTypeMetadata nodeTypeMetadata = NodeHelper.GetNodeTypeMetadata(node.GetType());
            string nodeFriendlyName = nodeTypeMetadata != null ? nodeTypeMetadata.FriendlyName : "Unknown!";
            string result = nodeFriendlyName; 
            string nodeParamsString = node.GetDebugParamsString();
            if (!string.IsNullOrEmpty(nodeParamsString))
            {
                result = result + " <" + nodeParamsString + "> ";
            }

            string nodeComment = node.Comment;
            if (!string.IsNullOrEmpty(node.Comment))
            {
                result = result + " (" + nodeComment + ") ";
            }

            result = string.Format("[{1}] {0}, owner = {2}, {3}", result, node.Id, node.Owner.name, status);
            return result;
        }

        /// <summary>
        /// Nodes are pushed when they open; PostTick and CloseOpenNodes remove them.
        /// </summary>
        private EB.Collections.Stack<Node> _openNodes;

        private List<NodeDebugResult> _resultLog;
        private List<NodeDebugResult> _errorLog;

        /// <summary>
        /// Nodes entered in the current tick, reset by PreTick and Reset.
        /// </summary>
        private int _nodeCount;
        private int _errorCount;
        private int _maxNodeCount;

        private bool _logDebugInfo;

        /// <summary>
        /// Set by the first Error reported in a tick.
        /// </summary>
        private bool _hasErrorNode;
    }
}
