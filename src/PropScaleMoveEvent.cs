using UnityEngine;
using System;
using SOLTALIX.MoveEditor;

[MoveEvent(FriendlyName="Scale Prop", SortGroup="Prop Events", ContextPath="Prop Events/Scale Prop", UpdatePriority=UpdatePriority.High)]
public class PropScaleMoveEvent : MoveEvent
{
    #region Fields

    private PropsController _propsController;
    
    [EB.SerializableAttribute(Tag="pn")]
    public string PropName = string.Empty;

    [EB.SerializableAttribute(Tag="sf")]
    public float ScaleFactor = 1.0f;

    #endregion

    /// <summary> 
    /// Initializes a new instance of the <see cref="PropScaleMoveEvent"/> class. 
    /// </summary> 
    public PropScaleMoveEvent()
        : base()
    {
    }
    #region MoveEvent

    /// <summary>
    /// Setup the owner to this move event
    /// </summary>
    public override void SetupOwner(GameObject owner)
    {
        // Base setup runs first; a null owner leaves the controller unset and OnStart does
        // nothing.
        base.SetupOwner(owner);
        
        if (owner != null)
        {
            _propsController = owner.GetComponent<PropsController>();
        }
    }

    /// <summary>
    /// Called when this event begins
    /// </summary>
    public override void OnStart(MoveSequencer target, MoveSequencer.ActiveMoveEvent activeEvent, SequencerMode mode)
    {
        if (_propsController != null)
        {
            // Applied once at start and never undone in OnStop, so the scale persists after the
            // event ends.
            _propsController.SetScale(PropName, ScaleFactor);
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
