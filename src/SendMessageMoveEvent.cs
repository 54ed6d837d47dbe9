using System;
using UnityEngine;
using SOLTALIX.MoveEditor;

/// <summary>
/// Call a function on a monobehaviour with a string name
/// </summary>
[Serializable]
[MoveEvent(FriendlyName = "Send Message", SortGroup = "General Events", ContextPath = "General Events/Send Message", UpdatePriority = UpdatePriority.High)]
[EB.SerializableAttribute]
public class SendMessageMoveEvent : MoveEvent
{
    [EB.SerializableAttribute(Tag="m")]
    public string Message = string.Empty;

    /// <summary> 
    /// Initializes a new instance of the <see cref="SendMessageMoveEvent"/> class. 
    /// </summary> 
    public SendMessageMoveEvent()
        : base()
    {
    }
    #region IMoveEvent

    /// <summary>
    /// Called when this event begins
    /// </summary>
    public override void OnStart(MoveSequencer target, MoveSequencer.ActiveMoveEvent activeEvent, SequencerMode mode)
    {
        // We have to do this manually, because Move's can't be attached to game objects
        if (target != null)
        {
            // SendMessage reaches every MonoBehaviour on the sequencer's GameObject that has a
            // method with this name.
            target.SendMessage(Message);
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
