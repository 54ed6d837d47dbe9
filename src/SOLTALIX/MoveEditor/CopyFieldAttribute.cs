using System;

namespace SOLTALIX.MoveEditor
{
    /// <summary>
    /// Whether the move editor copies a field that is not saved when it duplicates an event.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class CopyFieldAttribute : Attribute
    {
        public CopyFieldAttribute(bool copy)
        {
            Copy = copy;
        }

        public bool Copy { get; private set; }
    }
}
