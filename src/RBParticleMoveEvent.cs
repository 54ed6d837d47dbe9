/*
 * Plays a rigid-body particle effect when a move event starts, either by spawning a prefab that
 * carries an EBRBParticleSpawner or by emitting straight into the shared EBRBParticleSimulation.
 * OnPostDeserialize picks the path from whether PrefabName is set, and the base OnPreSerialize
 * fills that name from the assigned Prefab. The prefab path reuses the inherited Spawn and
 * Unspawn, and OnStop stops and frees what OnStart spawned.
 */
using System;
using UnityEngine;
using SOLTALIX.MoveEditor;
using EB.Rendering;

/// <summary>
/// Play Particle Effect
/// </summary>
[Serializable]
[EB.SerializableAttribute]
[MoveEvent(FriendlyName = "Play RB Particles", SortGroup = "Particle Events", ContextPath = "Particle Events/Play RB Particles", Muteable=true)]
public class RBParticleMoveEvent : PrefabMoveEvent
{
    /// <summary>
    /// Chooses an extra shift of the emit position: Knockback adds the owner's knockback vector
    /// scaled by OffsetScalar, None adds nothing.
    /// </summary>
    public enum OffsetType
    {
        None,
        Knockback,
    }

    #region Fields

    
    /// <summary>
    /// Emit multiplies the unit forward direction of the spawn rotation by this, so the default 10
    /// gives a launch velocity of length 10.
    /// </summary>
    [EB.SerializableAttribute(Tag="s")]
    public float Speed = 10.0f;

    
    [EB.SerializableAttribute(Tag="a")]
    public float Angle = 45.0f;

    [EB.SerializableAttribute(Tag="si")]
    public int System;

    [EB.SerializableAttribute(Tag="ne")]
    public int NumEmitters = 1;
    
    [EB.SerializableAttribute(Tag="tv")]
    public Vector3 DelayedTrajectoryVector = Vector3.zero;

    [EB.SerializableAttribute(Tag="om")]
    public OffsetType OffsetMethod;

    [EB.SerializableAttribute(Tag="os")]
    public float OffsetScalar = 1.0f;

    #endregion

    #region Members

    private EBRBParticleSpawner _particle;
    private bool _useInstance;

    #endregion

    /// <summary> 
    /// Initializes a new instance of the <see cref="RBParticleMoveEvent"/> class. 
    /// </summary> 
    public RBParticleMoveEvent()
        : base()
    {
    }
    #region IMoveEvent

    /// <summary>
    /// Setup the InfiniteDuration flag of this event, based on the DurationInFrames variable
    /// </summary>
    public override void OnPreSerialize(Move move)
    {
        base.OnPreSerialize(move);
        // Zero frames marks the event as infinite.
        InfiniteDuration = (DurationInFrames == 0);
    }

    /// <summary>
    /// Determine if we should be using an instanced based particle system
    /// </summary>
    public override void OnPostDeserialize()
    {
        base.OnPostDeserialize();
        // Read only here, so the path is fixed at load time; an empty name sends OnStart to Emit.
        _useInstance = !string.IsNullOrEmpty(PrefabName);
    }

    /// <summary>
    /// Called when this event begins
    /// </summary>
    public override void OnStart(MoveSequencer target, MoveSequencer.ActiveMoveEvent activeEvent, SequencerMode mode)
    {
        
        if (_useInstance)
        {
            // Pools are used only in runtime mode; other modes instantiate the prefab directly.
            GameObject instance = Spawn(target.gameObject, target.Flipped, (mode == SequencerMode.Runtime), false, false);
            if (instance != null)
            {
                _particle = instance.GetComponent<EBRBParticleSpawner>();
                if (_particle != null)
                {
                    _particle.Play();
                }
            }
        }
        else
        {
            Emit(target);
        }
    }

    private void Emit(MoveSequencer target)
    {
        Vector3 offset = Vector3.zero;
        
        switch(OffsetMethod)
        {
            case OffsetType.Knockback:

                PlayerController player = target.GetComponent<PlayerController>();

                if (player != null)
                {
                    offset = player.GetKnockbackVector();
                    // A NaN component would spoil the spawn position, so the whole offset falls
                    // back to zero.
                    if (float.IsNaN(offset.x) || float.IsNaN(offset.y) || float.IsNaN(offset.z))
                    {
                        offset = Vector3.zero;
                    }
                }

                break;
        }

        if (EBRBParticleSimulation.IsInitialized)
        {
            Vector3 position = Vector3.zero;
            Quaternion rotation = Quaternion.identity;

            // Nothing is emitted if the simulation is not initialized or no spawn reference
            // transform is found, because GetPositionAndRotation then returns false.
            if (GetPositionAndRotation(target.gameObject, GetSpawnReference(target.gameObject), ref position, ref rotation, target.Flipped))
            {
                Vector3 direction = rotation * Vector3.forward;

                // Example: with identity rotation, Speed 10, knockback (1,0,0) and OffsetScalar 2,
                // particles spawn at position + (2,0,0) with velocity (0,0,10); the trajectory
                // vector is turned from the target's local space into world space.
                EBRBParticleSimulation.Instance.Spawn(System, 
                                                      position + (offset * OffsetScalar),
                                                      direction * Speed,
                                                      Angle, 
                                                      target.transform.TransformDirection(DelayedTrajectoryVector), 
                                                      NumEmitters);
                EBRBParticleSimulation.Instance.UpdateSimulation();
            }
        }
    }

    /// <summary>
    /// Called when the event is no longer updating
    /// </summary>
    public override void OnStop(SequencerMode mode)
    {
        if (_particle != null)
        {
            _particle.Stop();
            _particle = null;
        }
        // Every spawned instance is unspawned here, with or without a spawner.
        Unspawn(mode == SequencerMode.Runtime);
    }
    #endregion

    #region IOnRecycleListener

    /// <summary>
    /// Called when the particle is recycled
    /// </summary>
    public override void OnPrefabRecycled()
    {
        // Cleared so OnStop does not call Stop on a spawner the pool has already taken back.
        _particle = null;
    }

    /// <summary>
    /// Called when the particle is freed
    /// </summary>
    public override void OnPrefabEvicted()
    {
        _particle = null;
    }
    #endregion
}
