/*
 * Converts a tree to JSON and back. Serialize wraps each node in a NodeData holding its type name,
 * the node itself and its children's NodeData, then packs it with EB.Serialization and JSON.
 * Deserialize parses the JSON and rebuilds nodes recursively, creating each from its type name and
 * filling its tagged fields.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using EB;

namespace BT
{
    public static class Serialization
    {
        [EB.Serializable]
        public class NodeData
        {
            [EB.Serializable(Tag = "t")]
            public string Type;

            [EB.Serializable(Tag = "n")]
            public Node Node;

            [EB.Serializable(Tag = "c")]
            public List<NodeData> Children;
        }

        public static string Serialize(BehaviorTree target)
        {
            if (target != null)
            {
                // Setup the MOVE (un)packing for the BT nodes
                SOLTALIX.MoveEditor.MoveSerialization.RegisterSerializationCallbacks();

                // Serialize
                NodeData data = SerializeNode(target.Root);
                object result = EB.Serialization.Serialize(data, true);
                return JSON.Stringify(result, null);
            }

            return string.Empty;
        }

        public static Node Deserialize(string json, bool includeMutedNodes = false)
        {
            // Setup the MOVE (un)packing for the BT nodes
            SOLTALIX.MoveEditor.MoveSerialization.RegisterSerializationCallbacks();

            object deserializedData = JSON.Parse(json);
            return Serialization.DeserializeNode(deserializedData, null, includeMutedNodes);
        }

        private static NodeData SerializeNode(Node node)
        {
            if (node != null)
            {
                NodeData result = new NodeData();
                // ToString gives the namespace-qualified name without the assembly; Type.GetType
                // resolves such a name only in the calling assembly or the core library.
                result.Type = node.GetType().ToString();
                result.Node = node;

                List<NodeData> children = new List<NodeData>();
                for (int index = 0; index < node.ChildCount; index++)
                {
                    NodeData child = SerializeNode(node[index]);
                    if (child != null)
                    {
                        children.Add(child);
                    }
                }
                result.Children = children;
                
                return result;
            }

            return null;
        }

        private static Node DeserializeNode(object data, Node parent, bool includeMutedNodes)
        {
            // A missing or empty "t" entry yields null.
            string type = Dot.String("t", data, string.Empty);
            if (!string.IsNullOrEmpty(type))
            {
                // An unresolved name becomes InternalNode_Invalid, so the node and its children
                // still load in place.
                Type nodeType = Type.GetType(type);

                if (nodeType == null)
                {
                    nodeType = typeof(InternalNode_Invalid);
                }

                // Try and create the node
                object node = System.Activator.CreateInstance(nodeType);
                // Returns null when the "n" entry cannot be unpacked, and the caller then skips
                // that child.
                if (node != null && EB.Serialization.DeserializeUntyped("n", data as Hashtable, ref node))
                {
                    Node castedNode = node as Node;
                    if (castedNode != null)
                    {
                        ArrayList dataChildren = Dot.Array("c", data);
                        for (int index = 0; index < dataChildren.Count; index++)
                        {
                            Node child = Serialization.DeserializeNode(dataChildren[index], castedNode, includeMutedNodes);
                            if (child != null)
                            {
                                // Muted children are dropped along with their subtrees unless
                                // includeMutedNodes is set; the root itself is never filtered.
                                if (includeMutedNodes || !child.Muted)
                                {
                                    // AddChild sets Parent, but Owner stays null until
                                    // BehaviorTree.Init runs on the root.
                                    castedNode.AddChild(child, -1);
                                }
                            }
                        }
                    }

                    return castedNode;
                }
            }

            return null;
        }
    }
}
