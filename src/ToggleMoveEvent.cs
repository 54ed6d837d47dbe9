using UnityEngine;
using System;
using SOLTALIX.MoveEditor;

/// <summary>
/// Base class for all move events that can be toggled
/// </summary>
public abstract class ToggleMoveEvent : MoveEvent
{
    #region Fields

    /// <summary>
    /// Should this event enable the target event, or shut it off
    /// </summary>
    [EB.SerializableAttribute(Tag="en")]
    public bool Enable;

    #endregion

    /// <summary> 
    /// Initializes a new instance of the <see cref="global::ToggleMoveEvent"/> class. 
    /// </summary> 
    protected ToggleMoveEvent()
        : base()
    {
    }
    #region MoveEvent

    /// <summary>
    /// Called when this event begins
    /// </summary>
    public override void OnStart(MoveSequencer target, MoveSequencer.ActiveMoveEvent activeEvent, SequencerMode mode)
    {
        // Applies the configured state when the event starts.
        SetEnabled(Enable, mode);
    }

    /// <summary>
    /// Called when the event is no longer updating
    /// </summary>
    public override void OnStop(SequencerMode mode)
    {
        // Only need to switch back if there is a duration
        if (DurationInFrames > 0.0f)
        {
            // A zero-duration toggle is permanent; a timed one restores the opposite state at
            // stop.
            SetEnabled(!Enable, mode);
        }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Overrideable enable/disable for this event
    /// </summary>
    public abstract void SetEnabled(bool enable, SequencerMode mode);
    #endregion
}
