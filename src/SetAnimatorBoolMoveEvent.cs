using UnityEngine;
using System;
using SOLTALIX.MoveEditor;

/// <summary>
/// Fine-tuned control of an animator in baked matinee event
/// </summary>
[MoveEvent(FriendlyName = "Set Animator Bool", SortGroup = "Animation", ContextPath = "Animation/Set Animator Bool", UpdatePriority = UpdatePriority.High)]
public class SetAnimatorBoolMoveEvent : ToggleMoveEvent
{
    [EB.NoSerialize()]
    [CopyField(true)]
    public string Name = string.Empty;

    [HideInInspector]
    [EB.SerializableAttribute(Tag="h")]
    public int Hash;

    #region Members

    private Animator _animator;

    #endregion

    /// <summary> 
    /// Initializes a new instance of the <see cref="SetAnimatorBoolMoveEvent"/> class. 
    /// </summary> 
    public SetAnimatorBoolMoveEvent()
        : base()
    {
    }
    #region MoveEvent

    /// <summary>
    /// Computes the hash before the baked event is saved
    /// </summary>
    public override void OnPreSerialize(Move move)
    {
        base.OnPreSerialize(move);
        // Only the hash is serialized, so Name changes take effect only after re-serialization.
        Hash = Animator.StringToHash(Name);
    }
    #endregion

    #region ToggleMoveEvent

    /// <summary>
    /// Set the value on the animator
    /// </summary>
    public override void SetEnabled(bool enable, SequencerMode mode)
    {
        if (_animator != null)
        {
            // Uses the stored hash and not Name, which is not serialized and is empty at runtime.
            _animator.SetBool(Hash, enable);
        }
    }

    /// <summary>
    /// Setup the owner to this move event
    /// </summary>
    public override void SetupOwner(GameObject owner)
    {
        // Without an Animator on the owner, SetEnabled does nothing.
        _animator = owner.GetComponent<Animator>();
    }
    #endregion
}
