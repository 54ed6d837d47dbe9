using System;

namespace SOLTALIX.MoveEditor
{
    public static class MoveKit
    {
        /// <summary>
        /// Marks a type of move data, or a field under the short tag it is stored by.
        /// </summary>
        [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field)]
        public class SerializableAttribute : Attribute
        {
            public string Tag { get; set; }
        }
    }
}
