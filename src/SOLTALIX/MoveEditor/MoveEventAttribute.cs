using System;

namespace SOLTALIX.MoveEditor
{
    /// <summary>
    /// How the move editor lists an event type: its name, group and menu path.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MoveEventAttribute : Attribute
    {
        public string FriendlyName { get; set; }

        public string SortGroup { get; set; }

        public string ContextPath { get; set; }

        public UpdatePriority UpdatePriority { get; set; }

        /// <summary>
        /// The editor may mute events of this type.
        /// </summary>
        public bool Muteable { get; set; }
    }
}
