using UnityEngine;

/// <summary>
/// A fighter on the stage. Only what the behaviour-tree nodes, the move events and the fight's
/// states read so far: the fighter's own states and animations are not in these files, so
/// SwitchState keeps the name of the state (and the animation) asked for.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public enum AnimStates
    {
        StandupFromBack
    }

    /// <summary>
    /// What a fighter loads with it.
    /// </summary>
    [System.Serializable]
    public class ReferenceData
    {
        public GameObject SpecialStagePrefab;
    }

    /// <summary>
    /// The fighter's character as the fight reads it: the kind of stage it reacts to specials in.
    /// </summary>
    [System.Serializable]
    public class CharacterInfo
    {
        public string SpecialStage;
    }

    public bool IsCollidingWithWall()
    {
        return this._isCollidingWithWall;
    }

    private bool _isCollidingWithWall;

    /// <summary>
    /// The push of the hit the fighter is reacting to, which the hit reaction sets.
    /// </summary>
    [System.NonSerialized]
    public Vector3 KnockbackVector;

    public Vector3 GetKnockbackVector()
    {
        return this.KnockbackVector;
    }

    /// <summary>
    /// 0 for the fighter on the left, 1 for the one on the right; the arbiter hands out both ids
    /// and opponents.
    /// </summary>
    [System.NonSerialized]
    public int Id;

    [System.NonSerialized]
    public PlayerController Opponent;

    public ReferenceData References = new ReferenceData();

    public CharacterInfo CharacterData = new CharacterInfo();

    /// <summary>
    /// The fighter's model, whose scale a cinematic may change.
    /// </summary>
    public GameObject Reference;

    /// <summary>
    /// The share of full health left: a hit's damage takes its share away.
    /// </summary>
    public float Health = 1f;

    public readonly BuffsController BuffsController = new BuffsController();

    private StatModifierController _statModifierController;

    private float _hitStunEndTime;

    public StatModifierController StatModifierController
    {
        get
        {
            if (_statModifierController == null)
            {
                _statModifierController = new StatModifierController(BuffsController);
            }
            return _statModifierController;
        }
    }

    public PropsController PropsController
    {
        get { return GetComponent<PropsController>(); }
    }

    public bool IsHealthDepleted
    {
        get { return Health <= 0f; }
    }

    /// <summary>
    /// An immune fighter takes no damage from the hits that reach it.
    /// </summary>
    public bool IsDamageImmune { get; private set; }

    public bool IsInvulnerable { get; private set; }

    public string State { get; private set; }

    public AnimStates? StateAnimation { get; private set; }

    public bool IsHitStunned
    {
        get { return Time.time < _hitStunEndTime; }
    }

    public void SetDamageImmunity(bool immune)
    {
        IsDamageImmune = immune;
    }

    public void SetInvulnerability(bool invulnerable)
    {
        IsInvulnerable = invulnerable;
    }

    public void SwitchState(string state)
    {
        State = state;
        StateAnimation = null;
    }

    public void SwitchState(string state, AnimStates animation)
    {
        State = state;
        StateAnimation = animation;
    }

    /// <summary>
    /// Puts the fighter's model where the fighter now stands and faces.
    /// </summary>
    public void Transform()
    {
        Reference.transform.position = transform.position;
        Reference.transform.rotation = transform.rotation;
    }

    public void ApplyHitStun(float seconds)
    {
        _hitStunEndTime = Time.time + seconds;
    }
}
