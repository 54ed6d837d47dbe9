using UnityEngine;
using SOLTALIX.MoveEditor;

[MoveEvent(FriendlyName="Toggle Prop", SortGroup="Prop Events", ContextPath="Prop Events/Toggle Prop", UpdatePriority=UpdatePriority.High)]

[EB.SerializableAttribute()]
public class PropMoveEvent : ToggleMoveEvent
{
    [EB.SerializableAttribute(Tag="p")]
    public string PropName;

    #region Members

    private PropsController _propsController;

    #endregion

    /// <summary> 
    /// Initializes a new instance of the <see cref="PropMoveEvent"/> class. 
    /// </summary> 
    public PropMoveEvent()
        : base()
    {
    }
    #region ToggleMoveEvent

    /// <summary>
    /// Enables and disables the prop
    /// </summary>
    public override void SetEnabled(bool enable, SequencerMode mode)
    {
        if (_propsController != null)
        {
            // This event is passed as the requester, so the controller can tell which event
            // toggled the prop.
            _propsController.SetActive(PropName, enable, this);
        }
    }
    #endregion

    #region MoveEvent

    /// <summary>
    /// Setup the owner to this move event
    /// </summary>
    public override void SetupOwner(GameObject owner)
    {
        // Left null when the owner has no PropsController, and the toggle then does nothing.
        _propsController = owner.GetComponent<PropsController>();
    }
    #endregion
}
