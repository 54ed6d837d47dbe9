using UnityEngine;

namespace SOLTALIX.MoveEditor
{
    /// <summary>
    /// One timed event of a move. The MoveSequencer calls SetupOwner, then OnStart, then OnUpdate
    /// each frame until it returns false or DurationInFrames have passed (never, with
    /// InfiniteDuration), then OnStop.
    /// </summary>
    public abstract class MoveEvent
    {
        /// <summary>
        /// Whose sequencer OnStart receives: this fighter's, the opponent's, or none (null).
        /// </summary>
        public MoveEventTarget Target;

        public float DurationInFrames;

        public bool InfiniteDuration;

        public virtual void SetupOwner(GameObject owner)
        {
        }

        public virtual void OnStart(MoveSequencer target, MoveSequencer.ActiveMoveEvent activeEvent, SequencerMode mode)
        {
        }

        /// <summary>
        /// t is the frames since the event started; false ends the event.
        /// </summary>
        public virtual bool OnUpdate(float t, SequencerMode mode)
        {
            return true;
        }

        public virtual void OnStop(SequencerMode mode)
        {
        }

        /// <summary>
        /// Called on each event before the move is saved.
        /// </summary>
        public virtual void OnPreSerialize(Move move)
        {
        }

        /// <summary>
        /// Called on each event after the move is loaded.
        /// </summary>
        public virtual void OnPostDeserialize()
        {
        }
    }
}
