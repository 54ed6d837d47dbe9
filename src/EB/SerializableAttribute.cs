using System;

namespace EB
{
    /// <summary>
    /// Marks a class, or a field under the short tag it is stored by, for EB.Serialization.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
    public class SerializableAttribute : Attribute
    {
        public SerializableAttribute()
        {
        }

        public SerializableAttribute(string tag)
        {
            Tag = tag;
        }

        public string Tag { get; set; }
    }

    /// <summary>
    /// Keeps a class or field out of EB.Serialization.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
    public class NoSerializeAttribute : Attribute
    {
    }
}
