/*
 * Caches reflection metadata per concrete node type: its NodeAttribute and its public fields by
 * name. RefereshNodeTypeMetadata scans the assembly that defines Node and fills the static cache
 * that ForeachNodeTypeMetadata walks. A type's entry therefore appears only after a scan or after
 * GetNodeTypeMetadata is called for it. The two field attributes carry per-field hints for string
 * options and enum masks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BT
{
    [AttributeUsage(AttributeTargets.Field)]
    public class StringFieldOptionsAttribute : Attribute
    {
        public StringFieldOptionsAttribute(params string[] options)
        {
            this.Options = options;
        }

        public string[] Options { get; set; }        
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class EnumMaskFieldAttribute : Attribute
    {
        public EnumMaskFieldAttribute()
        {
        }
    }

    public class NodeTypeMetadata
    {
        public Type Type;

        public NodeAttribute MainAttribute;

        public Dictionary<string, FieldInfo> Fields;

        /// <summary>
        /// With an attribute present, its FriendlyName is returned even when empty; without one,
        /// the full type name is used.
        /// </summary>
        public string FriendlyName
        {
            get
            {
                return this.MainAttribute != null ? this.MainAttribute.FriendlyName : this.Type != null ? this.Type.ToString() : "Invalid Node Type";
            }
        }

        /// <summary>
        /// Falls back to FriendlyName when Path is empty. Example: FriendlyName "Wait" with no Path
        /// gives "Wait".
        /// </summary>
        public string Path
        {
            get
            {
                return this.MainAttribute != null && !string.IsNullOrEmpty(this.MainAttribute.Path) ? this.MainAttribute.Path : this.FriendlyName;
            }
        }

        public bool Hidden
        {
            get
            {
                return this.MainAttribute != null ? this.MainAttribute.Hidden : false;
            }
        }

        public int MaxChildren
        {
            get
            {
                return this.MainAttribute != null ? this.MainAttribute.MaxChildren : -1;
            }
        }

        /// <summary>
        /// A negative MaxChildren means no limit. Example: MaxChildren 1 with one child gives
        /// false, and a null node also gives false.
        /// </summary>
        public bool CanAddMoreChildren(Node node)
        {
            return node != null ? (this.MaxChildren < 0 || node.ChildCount < this.MaxChildren) : false;
        }
    }

    public static class NodeHelper
    {
        public static void RefereshNodeTypeMetadata()
        {
            Assembly assembly = Assembly.GetAssembly(typeof(Node));
            Type[] nodeTypes = assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Node)) && !t.IsAbstract).ToArray();
            foreach (Type type in nodeTypes)
            {
                NodeHelper.GetNodeTypeMetadata(type);
            }
        }

        public static void ForeachNodeTypeMetadata(Action<NodeTypeMetadata> action)
        {
            if (action != null)
            {
                foreach (NodeTypeMetadata entry in NodeHelper._nodeTypeMetadata.Values)
                {
                    action(entry);
                }
            }
        }

        /// <summary>
        /// Types that are not Node subclasses return null and are not cached, so they are checked
        /// again on each call. Only the first NodeAttribute declared on the type itself is read,
        /// not inherited ones.
        /// </summary>
        public static NodeTypeMetadata GetNodeTypeMetadata(Type type)
        {
            if (NodeHelper._nodeTypeMetadata.ContainsKey(type))
            {
                return NodeHelper._nodeTypeMetadata[type];
            }

            if (type != null && type.IsSubclassOf(typeof(Node)))
            {
                NodeTypeMetadata metadata = new NodeTypeMetadata();
                metadata.Type = type;
                object[] attributes = type.GetCustomAttributes(typeof(NodeAttribute), false);
                if (attributes != null && attributes.Length > 0)
                {
                    metadata.MainAttribute = attributes[0] as NodeAttribute;
                }

                metadata.Fields = new Dictionary<string, FieldInfo>();
                // GetFields without flags returns public instance and static fields, including the
                // public instance fields inherited from Node such as Id, Muted and Comment.
                FieldInfo[] fields = type.GetFields();
                for (int index = 0; index < fields.Length; index++)
                {
                    if (fields[index].IsPublic)
                    {
                        metadata.Fields[fields[index].Name] = fields[index];
                    }
                }

                NodeHelper._nodeTypeMetadata[type] = metadata;
                return metadata;
            }

            return null;
        }

        static NodeHelper()
        {
            NodeHelper._nodeTypeMetadata = new Dictionary<Type, NodeTypeMetadata>();
        }

        private static Dictionary<Type, NodeTypeMetadata> _nodeTypeMetadata;
    }
}
