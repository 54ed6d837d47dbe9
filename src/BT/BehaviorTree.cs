/*
 * Hosts one behavior tree on a Unity object: it owns the root node, a Blackboard of shared values
 * and a Tick that carries time and open-node state through each run. Reset relies on the
 * Blackboard and Tick that Awake creates, and the frame Execute does nothing until Awake has made
 * the Tick. Reset rebuilds the tree from the JSON in SerializedData only when no root exists.
 * Execute runs one pass from PreTick through the root to PostTick. The edit methods add, replace,
 * move and remove nodes, with NextId keeping new Ids above every Id in the tree, since nodes
 * compare equal by Id.
 */
using EB;
using UnityEngine;
using System.Collections.Generic;

namespace BT
{
    public class BehaviorTree : MonoBehaviour
    {
        public Node Root { get; private set; }

        public Blackboard Blackboard { get; private set; }

        public Tick Tick { get; private set; }

        public int Id
        {
            get
            {
                return this.GetInstanceID();
            }
        }
        
        private void Awake()
        {
            this.Blackboard = new Blackboard();
            this.Tick = new Tick(this, this.Blackboard);
        }
        
        /// <summary>
        /// Clears blackboard values and timers and rewinds the tick's clock. The tree is
        /// deserialized and loaded only when no root exists yet, so an already built tree keeps its
        /// nodes and their state.
        /// </summary>
        public void Reset()
        {
            this.Blackboard.Clear();
            this.Tick.Reset();

            if (this.Root == null)
            {
                this.Deserialize();
                this.Load(this.Tick);
            }
        }
        
        public void Load(Tick tick)
        {
            if (this.Root != null)
            {
                this.Root.Load(tick);
            }
        }

        public void Awaken()
        {
            this.Awaken(this.Tick);
        }
        
        public void Awaken(Tick tick)
        {
            if (this.Root != null)
            {
                this.Root.Awaken(tick);
            }
        }
        
        public void Sleep()
        {
            if (this.Root != null)
            {
                this.Root.Sleep(this.Tick);
            }
        }

        /// <summary>
        /// One frame: PreTick advances time and blackboard timers, the root runs, and PostTick
        /// drops nodes that closed. When the root ends with anything but Running, every node still
        /// on the open stack is force closed, so the next frame starts fresh.
        /// </summary>
        public void Execute(float dT)
        {
            if (this.Root != null && this.Tick != null)
            {
                this.Tick.PreTick(dT);
                NodeStatus status = this.Execute(this.Tick);
                this.Tick.PostTick();
                if (status != NodeStatus.Running)
                {
                    this.Tick.CloseOpenNodes();
                }
            }
        }

        public NodeStatus Execute(Tick tick)
        {
            if (this.Root == null || tick == null)
            {
                return NodeStatus.Error;
            }

            return this.Root.Execute(tick);
        }

        /// <summary>
        /// Force closes open nodes first, then rewinds the tick's clock and logs; the blackboard
        /// keeps its values.
        /// </summary>
        public void StopExecution()
        {
            if (this.Tick != null)
            {
                this.Tick.CloseOpenNodes();
                this.Tick.Reset();
            }
        }
        
        /// <summary>
        /// Init sets Owner and Parent through the whole subtree, then raises NextId past the
        /// largest Id found. Example: Ids 0, 3 and 7 with NextId 2 give NextId 8. A null root
        /// clears Root and leaves NextId as it was.
        /// </summary>
        public void Init(Node root)
        {
            this.Root = root;
            if (root != null)
            {
                root.Init(this, null);
                this.NextId = GetNextId(root, this.NextId);
            }
        }
        
        private void OnDestroy()
        {
            this.Sleep();
            this._cachedSubTrees.Clear();
        }

        /// <summary>
        /// Activator needs a public parameterless constructor, and a type that is not a Node yields
        /// null. The Id is taken from NextId before placement, so a rejected node still uses one
        /// up: NextId 8 gives Id 8 and leaves 9. With no parent, the node becomes the root only
        /// when the tree has none.
        /// </summary>
        public Node AddNode(Node parent, System.Type type)
        {
            Node node = System.Activator.CreateInstance(type) as Node;
            if (node != null)
            {
                node.Id = this.NextId++;
                if (parent != null)
                {
                    parent.AddChild(node);
                }
                else if (this.Root == null)
                {
                    this.Root = node;
                    node.Init(this, null);
                }
                else
                {
                    EB.Debug.LogWarning("[BehaviorTree.AddNode] Tried to add a node, but parent was invalid; type = {0}", type);
                    return null;
                }

                return node;
            }

            return null;
        }

        /// <summary>
        /// Only reparents a child that already has a parent. RemoveChild matches by Id, and
        /// AddChild appends the child and re-points its Owner and Parent.
        /// </summary>
        public void AddNode(Node parent, Node child)
        {
            if (parent != null && child != null && child.Parent != null)
            {
                child.Parent.RemoveChild(child);
                parent.AddChild(child);
            }
        }
        
        /// <summary>
        /// The new node takes the target's Id and Comment, so IndexOf and RemoveChild, which
        /// compare by Id, still find the target's slot. Other field values of the target are not
        /// carried over.
        /// </summary>
        public void ReplaceNode(Node target, System.Type type)
        {
            if (target != null && (target.Parent != null || target == this.Root))
            {
                Node node = System.Activator.CreateInstance(type) as Node;
                if (node != null)
                {
                    // Create the new node
                    node.Id = target.Id;
                    node.Comment = target.Comment;
                    node.Init(target.Owner, target.Parent);

                    // Give it the target's children
                    for (int index = 0; index < target.ChildCount; index++)
                    {
                        Node child = target.GetChild(index);
                        node.AddChild(child);
                    }

                    // Replace the target with it in the tree structure
                    if (target.Parent != null)
                    {
                        int index = target.Parent.IndexOf(target);
                        target.Parent.RemoveChild(target);
                        target.Parent.AddChild(node, index);
                    }
                    else
                    {
                        this.Root = node;
                    }
                }

                return;
            }

            EB.Debug.LogWarning("[BehaviorTree.ReplaceNode] Tried to replace a node, but target was invalid; type = {0}", type);
        }

        /// <summary>
        /// Neither node may be the root, and target must not lie inside node's subtree, which would
        /// make a cycle. node goes into target's index, and within the same parent the removal
        /// shifts later siblings. Example: [A,B,C] moving A onto C takes index 2, leaves [B,C],
        /// then gives [B,C,A]; moving C onto A gives [C,A,B].
        /// </summary>
        public void MoveNode(Node node, Node target)
        {
            if (node != null && target != null &&
                node != target &&
                node.Parent != null && target.Parent != null &&
                !target.IsChildOf(node))
            {
                int index = target.Parent.IndexOf(target);
                if (index >= 0)
                {
                    if (node.Parent.RemoveChild(node))
                    {
                        target.Parent.AddChild(node, index);                        
                    }
                }
            }
        }
        
        /// <summary>
        /// Only nodes owned by this tree are removed. A detached node keeps its Parent and Owner
        /// references.
        /// </summary>
        public void RemoveNode(Node node)
        {
            if (node != null && node.Owner == this)
            {
                if (node.Parent != null)
                {
                    node.Parent.RemoveChild(node);
                }
                else if (node == this.Root)
                {
                    this.Root = null;
                }
                else
                {
                    EB.Debug.LogWarning("[BehaviorTree.RemoveNode] Tried to remove a node, but it's parent was invalid");
                }
            }
            else
            {
                EB.Debug.LogWarning("[BehaviorTree.RemoveNode] Tried to remove a node, but it was invalid");
            }
        }
        
        public void Serialize()
        {
            this.SerializedData = Serialization.Serialize(this);
        }

        /// <summary>
        /// Replaces Root with a fresh tree built from SerializedData. Unless includeMutedNodes is
        /// set, muted nodes below the root are dropped along with their subtrees.
        /// </summary>
        public void Deserialize(bool includeMutedNodes = false)
        {
            Node root = Serialization.Deserialize(this.SerializedData, includeMutedNodes);
            this.Init(root);
        }

        /// <summary>
        /// Depth-first walk that returns one more than the largest Id seen, or the given id if that
        /// is larger.
        /// </summary>
        private static int GetNextId(Node node, int id)
        {
            if (node != null)
            {
                if (node.Id >= id)
                {
                    id = node.Id + 1;
                }

                for (int index = 0; index < node.ChildCount; index++)
                {
                    id = GetNextId(node.GetChild(index), id);
                }
            }

            return id;
        }

        /// <summary>
        /// The first request for a source tree stores the deserialized root and returns that same
        /// instance; later requests return a deep copy of the cached root. Returns null for a null
        /// tree or when nothing could be deserialized.
        /// </summary>
        public Node CreateSubTree(BehaviorTree tree)
        {
            Node copy = null;
            if (tree != null)
            {
                if (!this._cachedSubTrees.TryGetValue(tree, out copy))
                {
                    copy = Serialization.Deserialize(tree.SerializedData, false);
                    if (copy != null)
                    {
                        this._cachedSubTrees[tree] = copy;
                    }
                }
                else
                {
                    copy = copy.DeepCopy();
                }
            }

            return copy;
        }

        public int NextId;
        public string SerializedData = string.Empty;

        /// <summary>
        /// Keyed by the source tree; holds the first root deserialized from it.
        /// </summary>
        private Dictionary<BehaviorTree, Node> _cachedSubTrees = new Dictionary<BehaviorTree, Node>();
    }
}
