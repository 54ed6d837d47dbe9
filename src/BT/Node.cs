/*
 * Defines the base of every behavior tree node: a child list with Parent and Owner links,
 * lifecycle hooks that subclasses override, and the per-frame Execute sequence. Execute calls
 * Enter, calls Open only while the node is not open, calls Tick, and reports the status to the
 * Tick object. It then calls Close when the status is not Running, and finally Exit. The Tick
 * keeps a stack of opened nodes so the tree can force close them. Equality, hashing and == all go
 * by Id, so list lookups such as IndexOf and RemoveChild match any node with the same Id.
 */
using System.Collections.Generic;
using UnityEngine;
using EB;

namespace BT
{
    [System.Serializable]
    [EB.Serializable]
    public abstract class Node
    {
        public BehaviorTree Owner { get; private set; }

        public Node Parent { get; private set; }

        public int ChildCount
        {
            get
            {
                return this._children != null ? this._children.Count : 0;
            }
        }

        public Node this[int index]
        {
            get
            {
                return this.GetChild(index);
            }
        }

        /// <summary>
        /// An index past the end gives null.
        /// </summary>
        public Node GetChild(int index)
        {
            return this.ChildCount > index ? this._children[index] : null;
        }

        public Node[] GetChildren()
        {
            return this.ChildCount > 0 ? this._children.ToArray() : new Node[0];
        }

        public int IndexOf(Node child)
        {
            return this._children != null ? this._children.IndexOf(child) : -1;
        }

        /// <summary>
        /// Walks up the ancestors comparing by Id; a node is not counted as its own child.
        /// </summary>
        public bool IsChildOf(Node node)
        {
            Node parent = this.Parent;
            while (parent != null)
            {
                if (parent == node)
                {
                    return true;
                }

                parent = parent.Parent;
            }

            return false;
        }

        public bool IsOpen()
        {
            return this._isOpen;
        }

        /// <summary>
        /// Sets owner across the whole subtree and re-links each child to this node.
        /// </summary>
        public void Init(BehaviorTree owner, Node parent)
        {
            this.Owner = owner;
            this.Parent = parent;

            for (int index = 0; index < this.ChildCount; index++)
            {
                Node child = this.GetChild(index);
                if (child != null)
                {
                    child.Init(owner, this);
                }
            }
        }

        /// <summary>
        /// An out-of-range index appends. The child is not removed from a former parent, so callers
        /// detach it first; Init then points the child and its subtree at this node's owner.
        /// </summary>
        public void AddChild(Node child, int index = -1)
        {
            if (this._children != null && child != null)
            {
                if (index < 0 || index >= this.ChildCount)
                {
                    this._children.Add(child);
                }
                else
                {
                    this._children.Insert(index, child);
                }

                child.Init(this.Owner, this);
            }
        }

        public void AddChildren(Node[] children)
        {
            if (this._children != null && children != null)
            {
                for (int index = 0; index < children.Length; index++)
                {
                    this.AddChild(children[index]);
                }
            }
        }

        /// <summary>
        /// List.Remove uses Equals, so the first child with the same Id is removed; the removed
        /// node keeps its Parent.
        /// </summary>
        public bool RemoveChild(Node child)
        {
            return this._children != null ? this._children.Remove(child) : false;
        }

        /// <summary>
        /// Example: [A,B,C] with B removes it to leave [A,C], then inserts at 0, giving [B,A,C].
        /// The first child stays put.
        /// </summary>
        public void DecrementChildIndex(Node child)
        {
            int index = this.IndexOf(child);
            if (index > 0)
            {
                this._children.RemoveAt(index);
                this.AddChild(child, index - 1);
            }
        }

        /// <summary>
        /// Example: [A,B,C] with B leaves [A,C], then index 2 appends, giving [A,C,B]. For the last
        /// child the new index passes the end, so it is appended again and the order is unchanged.
        /// </summary>
        public void IncrementChildIndex(Node child)
        {
            int index = this.IndexOf(child);
            if (index >= 0 && index < this.ChildCount)
            {
                this._children.RemoveAt(index);
                this.AddChild(child, index + 1);
            }
        }

        /// <summary>
        /// For Load, Awaken and Sleep alike, the parent's hook runs before its children's.
        /// </summary>
        public void Load(Tick tick)
        {
            this.OnLoad(tick);

            for (int index = 0; index < this.ChildCount; index++)
            {
                if (this._children[index] != null)
                {
                    this._children[index].Load(tick);
                }
            }
        }

        public void Awaken(Tick tick)
        {
            this.OnAwake(tick);

            for (int index = 0; index < this.ChildCount; index++)
            {
                if (this._children[index] != null)
                {
                    this._children[index].Awaken(tick);
                }
            }
        }

        public void Sleep(Tick tick)
        {
            this.OnSleep(tick);

            for (int index = 0; index < this.ChildCount; index++)
            {
                if (this._children[index] != null)
                {
                    this._children[index].Sleep(tick);
                }
            }
        }

        /// <summary>
        /// _isOpen persists across frames, so Open runs once per activation. A Running node resumes
        /// with only Enter, Tick and Exit until it returns another status.
        /// </summary>
        public NodeStatus Execute(Tick tick)
        {
            // ENTER
            tick.EnterNode(this);
            this.Enter(tick);

            // OPEN
            if (!this._isOpen)
            {
                // The Tick records the node before Open runs, so a later force close can reach it.
                tick.OpenNode(this);
                this._isOpen = true;
                this.Open(tick);
            }

            // TICK
            NodeStatus status = NodeStatus.Error;
            tick.TickNode(this);
            status = this.Tick(tick);

            // CLOSE
            tick.ReportNodeStatus(this, status);
            if (status != NodeStatus.Running)
            {
                this.CloseInternal(tick);
            }

            // EXIT
            tick.ExitNode(this);
            this.Exit(tick);

            return status;
        }

        public void ForceClose(Tick tick)
        {
            this.CloseInternal(tick);
        }
        
        /// <summary>
        /// MemberwiseClone copies every field, including Id, Owner, Parent, _isOpen and subclass
        /// references, which stay shared. Only the child list is rebuilt from recursive copies,
        /// each linked to the copy by AddChild. The copy keeps the same Id, so copy == original is
        /// true.
        /// </summary>
        public Node DeepCopy()
        {
            Node copy = (Node)this.MemberwiseClone();
            copy._children = new List<Node>(this._children.Count);
            for (int index = 0; index < this._children.Count; index++)
            {
                Node child = this._children[index].DeepCopy();
                copy.AddChild(child);
            }

            return copy;
        }

        protected virtual void OnLoad(Tick tick)
        {
        }

        protected virtual void OnAwake(Tick tick)
        {
        }

        protected virtual void OnSleep(Tick tick)
        {
        }

        protected virtual void Enter(Tick tick)
        {
        }

        protected virtual void Open(Tick tick)
        {
        }

        /// <summary>
        /// The base Tick succeeds at once; returning Running keeps the node open into the next
        /// frame.
        /// </summary>
        protected virtual NodeStatus Tick(Tick tick)
        {
            return NodeStatus.Success;
        }

        protected virtual void Close(Tick tick)
        {
        }

        protected virtual void Exit(Tick tick)
        {
        }

        /// <summary>
        /// Extra text shown between angle brackets in the Tick debug log.
        /// </summary>
        public virtual string GetDebugParamsString()
        {
            return string.Empty;
        }

        /// <summary>
        /// _isOpen is cleared first, so the next Execute calls Open again.
        /// </summary>
        private void CloseInternal(Tick tick)
        {
            this._isOpen = false;
            this.Close(tick);
        }

        /// <summary>
        /// Two different node objects with the same Id are equal; the owning tree's NextId keeps
        /// Ids unique within a tree.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            Node node = obj as Node;
            if (node == null)
            {
                return false;
            }

            return this.Id == node.Id;
        }

        public override int GetHashCode()
        {
            return this.Id;
        }

        protected void Report(string message, params object[] args)
        {
            this.Report(string.Empty, message, args);
        }

        /// <summary>
        /// The message is formatted only when args are given, so braces in a message without args
        /// are logged as written. Example: Report("Tick", "count {0}", 3) logs "[Type.Tick] count
        /// 3; Id = ..., Owner = name".
        /// </summary>
        protected void Report(string methodName, string message, params object[] args)
        {
            if (args != null && args.Length > 0)
            {
                message = string.Format(message, args);
            }

            if (!string.IsNullOrEmpty(methodName))
            {
                EB.Debug.Log("[{0}.{1}] {2}; Id = {3}, Owner = {4}", this.GetType(), methodName, message, this.Id, this.Owner != null ? this.Owner.name : "null");
            }
            else
            {
                EB.Debug.Log("[{0}] {1}; Id = {2}, Owner = {3}", this.GetType(), message, this.Id, this.Owner != null ? this.Owner.name : "null");
            }
        }
        
        protected void ReportError(string message, params object[] args)
        {
            this.ReportError(string.Empty, message, args);
        }

        /// <summary>
        /// Same layout as Report, but logged as a warning.
        /// </summary>
        protected void ReportError(string methodName, string message, params object[] args)
        {
            if (args != null && args.Length > 0)
            {
                message = string.Format(message, args);
            }

            if (!string.IsNullOrEmpty(methodName))
            {
                EB.Debug.LogWarning("[{0}.{1}] {2}; Id = {3}, Owner = {4}", this.GetType(), methodName, message, this.Id, this.Owner != null ? this.Owner.name : "null");
            }
            else
            {
                EB.Debug.LogWarning("[{0}] {1}; Id = {2}, Owner = {3}", this.GetType(), message, this.Id, this.Owner != null ? this.Owner.name : "null");
            }
        }

        /// <summary>
        /// The tags name the JSON keys. Children are not tagged here; Serialization writes them as
        /// separate NodeData entries.
        /// </summary>
        [HideInInspector, SerializableAttribute(Tag = "id")]
        public int Id;
        
        /// <summary>
        /// Muted nodes are left out on deserialization unless muted nodes are requested.
        /// </summary>
        [HideInInspector, SerializableAttribute(Tag = "m")]
        public bool Muted;

        [SerializableAttribute(Tag = "c"), HideInInspector]
        public string Comment = string.Empty;

        private List<Node> _children = new List<Node>();
        private bool _isOpen = false;

        /// <summary>
        /// Null equals only null; otherwise the Ids are compared, matching Equals.
        /// </summary>
        public static bool operator==(Node a, Node b)
        {
            if (object.ReferenceEquals(a, null))
            {
                return object.ReferenceEquals(b, null);
            }
            else if (object.ReferenceEquals(b, null))
            {
                return object.ReferenceEquals(a, null);
            }
            return a.Id == b.Id;
        }

        public static bool operator!=(Node a, Node b)
        {
	        return !(a == b);
        }
    }
}
