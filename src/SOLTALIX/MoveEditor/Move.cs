using System.Collections.Generic;

namespace SOLTALIX.MoveEditor
{
    /// <summary>
    /// A fighter's move: the events a MoveSequencer plays together.
    /// </summary>
    public class Move
    {
        public List<MoveEvent> Events = new List<MoveEvent>();
    }
}
