using UnityEngine;
using System;
using SOLTALIX.MoveEditor;
using SOLTALIX.Gameplay;
using EB.Animation.Matinee;
using Space = SOLTALIX.MoveEditor.Space;


/// <summary>
/// Spawns a prefab somewhere within the character prefab's heirarchy
/// </summary>
[Serializable]
[EB.SerializableAttribute()]
public class PrefabMoveEvent : MoveEvent, ObjectPool.IOnEvictListener, ObjectPool.IOnRecycleListener
{
    #region Fields

    /// <summary>
    /// The name of the prefab
    /// </summary>
    [HideInInspector]
    [EB.SerializableAttribute(Tag="pn")]
    public string PrefabName = string.Empty;

    /// <summary>
    /// What position should the prefab be offset from
    /// </summary>
    [EB.SerializableAttribute(Tag="ref")]
    public ReferencePoint ReferencePoint = new ReferencePoint();

    /// <summary>
    /// The offset is tied to a gameobject when scrubbing animation
    /// </summary>
    [EB.NoSerialize()]
    [CopyField(true)]
    public GameObject Prefab;

    /// <summary>
    /// How to offset the prefab from the reference point
    /// </summary>
    [EB.SerializableAttribute(Tag="po")]
    public TransformOffset PositionOffset = new TransformOffset()
    {
        Space = Space.Local
    };

    /// <summary>
    /// How to offset the position constraints of the prefab from the reference point
    /// </summary>
    [EB.SerializableAttribute(Tag="poc")]
    public CoordinateConstraints PositionOffsetConstraints = new CoordinateConstraints();
    
    /// <summary>
    /// How to offset the prefab from the reference point
    /// </summary>
    [EB.SerializableAttribute(Tag="ro")]
    public TransformOffset RotationOffset = new TransformOffset()
    {
        Space = Space.World
    };

    /// <summary>
    /// How to offset the rotation constraints of the prefab from the reference point
    /// </summary>
    [EB.SerializableAttribute(Tag="roc")]
    public CoordinateConstraints RotationOffsetConstraints = new CoordinateConstraints();

    /// <summary>
    /// The target gameobject to attach the prefab to 
    /// </summary>
    [EB.SerializableAttribute(Tag="att")]
    public MoveEventTarget AttachTo = MoveEventTarget.None;

    /// <summary>
    /// What position to offset the prefab from
    /// </summary>
    [EB.SerializableAttribute(Tag="atr")]
    public ReferencePoint AttachReference = new ReferencePoint();

    /// <summary>
    /// Locks onto a gameobject's transform constraint all the way through the end of the move
    /// </summary>
    [EnumMask(Type = typeof(LockFlags))]
    [EB.SerializableAttribute(Tag="lp")]
    public LockFlags LockPosition;

    /// <summary>
    /// Locks onto a gameobject's transform constraint all the way through the end of the move
    /// </summary>
    [EnumMask(Type = typeof(LockFlags))]
    [EB.SerializableAttribute(Tag="lr")]
    public LockFlags LockRotation;
    #endregion

    #region Members

    /// <summary>
    /// Only one live instance per event; a second Spawn overwrites this reference, so the earlier
    /// object is no longer tracked or unspawned.
    /// </summary>
    [EB.NoSerialize()]
    protected GameObject _instance;
    #endregion

    /// <summary> 
    /// Initializes a new instance of the <see cref="PrefabMoveEvent"/> class. 
    /// </summary> 
    public PrefabMoveEvent()
        : base()
    {
    }
    #region Methods

    /// <summary>
    /// Spawns a prefab. If usePools is false, it'll call Instantiate on the prefab directly
    /// </summary>
    public GameObject Spawn(GameObject target, bool flipped, bool usePools, bool editMode = false, bool ignoreConstraints = false)
    {
        // Cleared first so a failed pool lookup or a missing prefab returns null rather than the
        // previous instance.
        _instance = null;

        // With pools requested but the pool manager not initialized, nothing spawns: there is no
        // fallback to Instantiate.
        if (usePools)
        {
            if (ObjectPoolManager.IsInitialized)
            {
                _instance = UseItemFromPools(PrefabName);
            }
        }
        else if (Prefab != null)
        {
            _instance = GameObject.Instantiate(Prefab);
        }
        else if (editMode)
        {
            // An empty placeholder lets the editor show and scrub the reference point even when no
            // prefab is assigned.
            _instance = new GameObject("Reference");
        }

        if (_instance != null)
        {
            Vector3 position = Vector3.zero;
            Quaternion rotation = Quaternion.identity;
            // Read before reparenting, because parenting under the reference can change localScale
            // and it is restored after detaching.
            Vector3 initialScale = _instance.transform.localScale;
            Transform reference = GetSpawnReference(target);

            if (GetPositionAndRotation(target, reference, ref position, ref rotation, flipped, ignoreConstraints))
            {
                // Parented first so the world position and rotation are applied relative to the
                // reference's hierarchy.
                _instance.transform.parent = reference;
                _instance.transform.position = position;
                _instance.transform.rotation = rotation;

                GameObject attachmentTarget = null;
                switch(AttachTo)
                {
                    case MoveEventTarget.Self:
                        attachmentTarget = target;
                        break;

                    // Attaching to the opponent needs a MoveSequencer with an opponent; otherwise
                    // the target stays null and the object is left detached.
                    case MoveEventTarget.Opponent:
                        MoveSequencer moveSequencer = target.GetComponent<MoveSequencer>();
                        attachmentTarget = (moveSequencer != null && moveSequencer.Opponent != null) ? moveSequencer.Opponent.gameObject : null;
                        break;
                }

                // In edit mode the instance stays parented under the reference, so scrubbing moves
                // it with the character.
                if (!editMode)
                {
                    // We don't attach in edit mode because we don't want to store it as transform offsets
                    _instance.transform.parent = null;
                    _instance.transform.localScale = initialScale;

                    // A detached instance keeps its world pose, so when flipped the rotation is
                    // mirrored across the character's YZ plane here.
                    if (attachmentTarget == null)
                    {
                        if (flipped)
                        {
                            Vector3 right = target.transform.rotation * Vector3.right;
                            _instance.transform.rotation = MatineeGampeplayUtils.ReflectRotation(_instance.transform.rotation, right, MatineeGampeplayUtils.ReflectionPlane.YZ);
                        }

                        AttachTransform.Detach(_instance);
                    }
                    else
                    {
                        // A SpawnReference attach point reuses the spawn transform; any other type
                        // looks up the attach point on the attachment target.
                        switch(AttachReference.Type)
                        {
                            case ReferenceType.SpawnReference:
                                break;

                            default:
                                reference = GetAttachmentReference(attachmentTarget);
                                break;
                        }

                        AttachTransform.Attach(_instance, attachmentTarget, reference, flipped, GameplayUtils.ReflectionPlane.YZ, LockPosition, LockRotation);
                    }
                }
            }
        }

        return _instance;
    }

    /// <summary>
    /// Given a root game object, return the spawn reference transform
    /// </summary>
    public Transform GetSpawnReference(GameObject root)
    {
        return (GetReferenceTransform(root, ReferencePoint));
    }

    /// <summary>
    /// Given a root game object, return the attachment reference transform
    /// </summary>
    public Transform GetAttachmentReference(GameObject root)
    {
        return (GetReferenceTransform(root, AttachReference));
    }

    /// <summary>
    /// Given a root game object and reference type, return the reference transform
    /// </summary>
    private Transform GetReferenceTransform(GameObject root, ReferencePoint referencePoint)
    {
        // Adds an AttachmentHelper to the root if it has none, so this call can change the
        // character's components.
        AttachmentHelper attachmentHelper = MoveUtils.GetOrAddComponent<AttachmentHelper>(root);
        return (attachmentHelper.GetTransformFromReference(referencePoint));
    }

    /// <summary>
    /// Given a root game object and a reference transform, return the spawned position and rotation
    /// </summary>
    public bool GetPositionAndRotation(GameObject root, Transform reference, ref Vector3 position, ref Quaternion rotation, bool flipped, bool ignoreConstraints = false)
    {
        // A null reference yields false and leaves position and rotation untouched, which makes
        // Spawn skip placing the instance.
        if (reference != null)
        {
            position = GetPosition(PositionOffset, root.transform, reference, flipped, PositionOffsetConstraints, ignoreConstraints);
            rotation = GetRotation(RotationOffset, root.transform, reference, flipped, RotationOffsetConstraints, ignoreConstraints);
            return (true);
        }

        return (false);
    }

    /// <summary>
    /// Frees an instance
    /// </summary>
    protected virtual void Unspawn(bool usePools)
    {        
        if (_instance != null)
        {
            // Pooled objects go back by PrefabName, so the name must match the one used in Use.
            if (usePools && ObjectPoolManager.IsInitialized)
            {
                ObjectPoolManager.Instance.Recycle(PrefabName, _instance);
            }
            else if (Application.isPlaying)
            {
                // Destroy is deferred to the end of the frame in play mode; DestroyImmediate is
                // needed in the editor, where deferred destruction does not run.
                GameObject.Destroy(_instance);
            }
            else
            {
                GameObject.DestroyImmediate(_instance);
            }

            // Cleared even when the pool recycles, although the recycle listener also clears it.
            _instance = null;
        }
    }

    /// <summary>
    /// Overrideable to use prefabs from other pools
    /// </summary>
    protected virtual GameObject UseItemFromPools(string name)
    {
        // This event is passed as both evict and recycle listener, so the pool can null out
        // _instance when it takes the object back.
        return ObjectPoolManager.Instance.Use<GameObject>(name, this, this);
    }
    #endregion

    #region IMoveEvent

    /// <summary>
    /// Called when this event begins
    /// </summary>
    public override void OnStart(MoveSequencer target, MoveSequencer.ActiveMoveEvent activeEvent, SequencerMode mode)
    {
    }

    /// <summary>
    /// Called when the event is no longer updating
    /// </summary>
    public override void OnStop(SequencerMode mode)
    {
    }

    /// <summary>
    /// Update the state of the PrefabMoveEvent
    /// </summary>
    public override bool OnUpdate(float t, SequencerMode mode)
    {
        // The event keeps updating only while its instance exists, so recycling or eviction ends
        // it.
        return (_instance != null);
    }
    #endregion

    #region IOnEvictListener

    /// <summary>
    /// Clear out instance of attached prefab
    /// </summary>
    public void OnItemEvicted(UnityEngine.Object item)
    {
        _instance = null;
        OnPrefabEvicted();
    }
    #endregion

    #region IOnRecycleListener

    /// <summary>
    /// Clear out instance of attached prefab
    /// </summary>
    public void OnItemRecycled(UnityEngine.Object item)
    {
        _instance = null;
        OnPrefabRecycled();
    }

    /// <summary>
    /// Override this
    /// </summary>
    public virtual void OnPrefabEvicted()
    {
    }

    /// <summary>
    /// Override this
    /// </summary>
    public virtual void OnPrefabRecycled()
    {
    }

    #endregion

    #region IMoveCallbacks

    /// <summary>
    /// Setup the name of the prefab from the prefab object
    /// </summary>
    public override void OnPreSerialize(Move move)
    {
        // Only the name is stored; the pool lookup at runtime depends on it matching the pooled
        // prefab's name.
        PrefabName = (Prefab != null) ? Prefab.name : string.Empty;
    }

    /// <summary>
    /// Setup the owner to this override
    /// </summary>
    public override void SetupOwner(GameObject owner)
    {
        AttachmentHelper attachment = MoveUtils.GetOrAddComponent<AttachmentHelper>(owner);
        if (Target == MoveEventTarget.Self)
        {
            // Turn on the attachment point, so we have it defined in the correct place in the scene
            attachment.GetTransformFromReference(ReferencePoint);
        }
    }

    #endregion

    #region Static

    public static Vector3 GetPosition(TransformOffset offset, Transform root, Transform reference, bool flipped, CoordinateConstraints constraints, bool ignoreConstraints)
    {
        Vector3 position = Vector3.zero;

        switch(offset.Space)
        {
            case Space.Local:
                if (reference != null)
                {
                    position = reference.TransformPoint(offset.Offset);
                }
                break;

            case Space.Root:
                if (root != null && reference != null)
                {
                    // Flipping negates the local x offset only, mirroring sideways placement; for
                    // example (1,2,3) becomes (-1,2,3).
                    Vector3 rootOffset = (flipped) ? new Vector3(-offset.Offset.x, offset.Offset.y, offset.Offset.z) : offset.Offset;
                    position = reference.position + root.TransformDirection(rootOffset);
                }
                break;

            case Space.World:
                if (reference)
                {
                    position = reference.position + offset.Offset;
                }
                break;

            // Requires Camera.main and a non-null reference; neither is checked in this branch.
            case Space.Camera:
                Transform cameraT = Camera.main.transform;
                Vector3 pos = reference.position;

                Vector3 forward = (pos - cameraT.position).normalized;

                // Occurs when the reference sits exactly at the camera position, and it avoids a
                // zero basis.
                if (forward == Vector3.zero)
                {
                    forward = Vector3.forward;
                }

                Vector3 left = Vector3.Cross(cameraT.up, forward).normalized;
                Vector3 up = Vector3.Cross(forward, left); 

                Vector3 cameraOffset = offset.Offset;
                if (flipped)
                {
                    cameraOffset.x = -cameraOffset.x;
                }

                // XY plane is flipped on top of camera
                pos += (cameraOffset.x * left) + (cameraOffset.y * up) + (cameraOffset.z * forward);
                
                // Returns early, so position constraints are never applied to camera-space
                // offsets.
                return (pos);
        }

        // ignoreConstraints overrides any constraints set on the event.
        return ((constraints.HasConstraints() && !ignoreConstraints) ? constraints.Constrain(position) : position);
    }

    /// <summary>
    /// Compute the spawn rotation
    /// </summary>
    public static Quaternion GetRotation(TransformOffset offset, Transform root, Transform reference, bool flipped, CoordinateConstraints constraints, bool ignoreConstraints)
    {
        Quaternion rotation = Quaternion.Euler(offset.Offset);
        Quaternion userRotation = rotation;

        switch(offset.Space)
        {
            case Space.Local:
                if (reference != null)
                {
                    rotation = reference.rotation * userRotation;
                }
                break;

            case Space.Root:
                // Root space uses the root's rotation alone; the reference rotation is ignored.
                if ((root != null))
                {
                    rotation = root.rotation * userRotation;
                }
                break;

            case Space.World:
                rotation = Quaternion.Euler(offset.Offset);
                break;

            case Space.Camera:
                Transform cameraT = Camera.main.transform;
                Vector3 pos = reference.position;

                Vector3 forward = (pos - cameraT.position).normalized;

                if (forward == Vector3.zero)
                {
                    forward = Vector3.forward;
                }

                Vector3 left = Vector3.Cross(cameraT.up, forward).normalized;
                Vector3 up = Vector3.Cross(forward, left); 

                Vector3 cameraOffset = offset.Offset;
                if (flipped)
                {
                    // Negating yaw and roll mirrors the Euler rotation for a flipped character,
                    // while pitch is kept.
                    cameraOffset = new Vector3(cameraOffset.x, -cameraOffset.y, -cameraOffset.z);
                }

                rotation = Quaternion.LookRotation(forward, up) * Quaternion.Euler(cameraOffset);
                break;
        }
             
        if (constraints.HasConstraints() && !ignoreConstraints)
        {
            // Constraints act on eulerAngles, which Unity reports in 0 to 360; they are wrapped
            // into -180 to 180 first, so constraint values must use that range.
            Vector3 eulerAngles = ClampAngles(rotation.eulerAngles);

            eulerAngles = constraints.Constrain(eulerAngles);
                    
            return(Quaternion.Euler(eulerAngles));
        }

        // Otherwise just return the standard rotation
        return (rotation);
    }

    /// <summary>
    /// Clamps a vector in degrees between -180-180
    /// </summary>
    private static Vector3 ClampAngles(Vector3 angles)
    {
        angles.x = ClampAngle(angles.x);
        angles.y = ClampAngle(angles.y);
        angles.z = ClampAngle(angles.z);
        return (angles);
    }

    /// <summary>
    /// Clamps a euler angle to -180 to 180.0f in degrees
    /// </summary>
    private static float ClampAngle(float angle)
    {
        // Wraps the angle into -180..180; for example 370 becomes 10 and -190 becomes 170.
        while (angle < -180.0f)
        {
            angle += 360.0f;
        }

        while (angle > 180.0f)
        {
            angle -= 360.0f;
        }

        return(angle);
    }
    #endregion
}
