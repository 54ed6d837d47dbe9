using System.Collections.Generic;
using UnityEngine;

namespace SOLTALIX.MoveEditor
{
    /// <summary>
    /// Plays a move's events on the fighter it sits on. Play sets each event up with this fighter
    /// as owner and starts it; each frame then updates it until OnUpdate returns false or its
    /// duration has passed, and stops it.
    /// </summary>
    public class MoveSequencer : MonoBehaviour
    {
        /// <summary>
        /// An event that has started and not yet stopped.
        /// </summary>
        public class ActiveMoveEvent
        {
            public MoveEvent Event;

            public float ElapsedFrames;
        }

        /// <summary>
        /// Durations are counted in frames of this rate.
        /// </summary>
        public const float FramesPerSecond = 30.0f;

        /// <summary>
        /// The fighter is mirrored (the one on the right).
        /// </summary>
        public bool Flipped;

        public MoveSequencer Opponent;

        private readonly List<ActiveMoveEvent> _activeEvents = new List<ActiveMoveEvent>();

        private SequencerMode _mode;

        public void Play(Move move, SequencerMode mode)
        {
            _mode = mode;
            foreach (MoveEvent moveEvent in move.Events)
            {
                moveEvent.SetupOwner(this.gameObject);
                ActiveMoveEvent activeEvent = new ActiveMoveEvent();
                activeEvent.Event = moveEvent;
                _activeEvents.Add(activeEvent);
                moveEvent.OnStart(GetTarget(moveEvent.Target), activeEvent, mode);
            }
        }

        private MoveSequencer GetTarget(MoveEventTarget target)
        {
            switch (target)
            {
                case MoveEventTarget.Self:
                    return this;

                case MoveEventTarget.Opponent:
                    return Opponent;
            }
            return null;
        }

        private void Update()
        {
            foreach (ActiveMoveEvent activeEvent in _activeEvents.ToArray())
            {
                MoveEvent moveEvent = activeEvent.Event;
                activeEvent.ElapsedFrames += Time.deltaTime * FramesPerSecond;
                bool ended = !moveEvent.InfiniteDuration && activeEvent.ElapsedFrames >= moveEvent.DurationInFrames;
                if (ended || !moveEvent.OnUpdate(activeEvent.ElapsedFrames, _mode))
                {
                    _activeEvents.Remove(activeEvent);
                    moveEvent.OnStop(_mode);
                }
            }
        }
    }
}
