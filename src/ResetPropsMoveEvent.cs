using System;
using UnityEngine;
using SOLTALIX.MoveEditor;

/// <summary>
/// Move event to reset prop(s)
/// </summary>
[EB.SerializableAttribute]
[MoveEvent(FriendlyName = "Reset Props", SortGroup = "Prop Events", UpdatePriority = UpdatePriority.High)]
public class ResetPropsMoveEvent : MoveEvent
{
    #region Fields

    [EB.SerializableAttribute(Tag="f")]
    public PropInitFlags Flag;

    #endregion

    #region Members

    private PropsController _propsController;

    #endregion

    /// <summary> 
    /// Initializes a new instance of the <see cref="ResetPropsMoveEvent"/> class. 
    /// </summary> 
    public ResetPropsMoveEvent()
        : base()
    {
    }
    #region IMoveEvent

    /// <summary>
    /// Setup this instance to the owner
    /// </summary>
    public override void SetupOwner(GameObject owner)
    {
        _propsController = owner.GetComponent<PropsController>();
    }

    /// <summary>
    /// Called when this event begins
    /// </summary>
    public override void OnStart(MoveSequencer target, MoveSequencer.ActiveMoveEvent activeEvent, SequencerMode mode)
    {
        if (_propsController != null)
        {
            // Runs once at start with no undo on stop.
            _propsController.Reset(Flag);
        }
    }

    /// <summary>
    /// Called when the event is no longer updating
    /// </summary>
    public override void OnStop(SequencerMode mode)
    {
    }
    #endregion
}
