using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a fight between two fighters as a machine of named states. At the start it hands each
/// fighter its id and opponent and notes the scale of its model; the hits that states report are
/// resolved on the arbiter's next update, damaging the target unless it is immune, and everyone
/// listening hears each result.
/// </summary>
public class BattleArbiter : MonoBehaviour
{
    public class HitEvent
    {
        public int InstigatorId;
        public int TargetId;
        public HitData Hit;
        public HitResultData Result;
    }

    /// <summary>
    /// The object pool category of each fighter's cinematic stages, by fighter id.
    /// </summary>
    public static readonly string[] MatineeObjectPoolCategory = { "MatineeP1", "MatineeP2" };

    /// <summary>
    /// Whether the cinematic stages are loaded with the fight; when not, a stage loads as it plays.
    /// </summary>
    public static bool PreloadMatinee = true;

    /// <summary>
    /// The scale of each fighter's model (PlayerController.Reference) at the fight's start, by id.
    /// </summary>
    public static readonly Vector3[] FighterReferenceScales = { Vector3.one, Vector3.one };

    public static BattleArbiter Instance { get; private set; }

    public PlayerController[] Fighters = new PlayerController[2];

    public BattleCameraController CameraController;

    public HudOverlaysController HudScreen;

    public event EB.Action<HitResultData> OnResolveHit;

    public BattleArbiterState CurrentState { get; private set; }

    public string CurrentStateName { get; private set; }

    public bool IsPaused { get; private set; }

    /// <summary>
    /// The hits reported and not yet resolved.
    /// </summary>
    public readonly List<HitEvent> HitEvents = new List<HitEvent>();

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Start()
    {
        for (int i = 0; i < Fighters.Length; ++i)
        {
            Fighters[i].Id = i;
            Fighters[i].Opponent = Fighters[1 - i];
            FighterReferenceScales[i] = Fighters[i].Reference.transform.localScale;
        }
    }

    void Update()
    {
        if (IsPaused)
        {
            return;
        }
        foreach (HitEvent hitEvent in HitEvents.ToArray())
        {
            HitEvents.Remove(hitEvent);
            ResolveHit(hitEvent);
        }
        if (CurrentState != null)
        {
            CurrentState.Update();
        }
    }

    void ResolveHit(HitEvent hitEvent)
    {
        PlayerController target = GetFighter(hitEvent.TargetId);
        bool wasDepleted = target.IsHealthDepleted;
        if (!target.IsDamageImmune)
        {
            target.Health -= hitEvent.Hit.Damage;
        }
        hitEvent.Result.IsDeathBlow = !wasDepleted && target.IsHealthDepleted;
        if (OnResolveHit != null)
        {
            OnResolveHit(hitEvent.Result);
        }
    }

    public PlayerController GetFighter(int id)
    {
        return Fighters[id];
    }

    public void SwitchState(string name)
    {
        SwitchState(name, null);
    }

    /// <summary>
    /// "CinematicSpecial" and "Exit" have states of their own; any other name gets a plain state.
    /// </summary>
    public void SwitchState(string name, object initArgs)
    {
        if (CurrentState != null)
        {
            CurrentState.OnExit();
        }
        switch (name)
        {
            case "CinematicSpecial":
                CurrentState = new BattleArbiterCinematicSpecialState();
                break;
            case "Exit":
                CurrentState = new BattleArbiterExitState();
                break;
            default:
                CurrentState = new BattleArbiterState();
                break;
        }
        CurrentStateName = name;
        CurrentState.StateMachine = this;
        CurrentState.OnEnter(initArgs);
    }

    /// <summary>
    /// A cinematic's hits (isCinematic) have already been shown landing; with no blocking here,
    /// every hit lands alike.
    /// </summary>
    public void ReportHitEvent(int instigatorId, int targetId, HitData hitData, HitResultData hitResult, bool isCinematic)
    {
        HitEvent hitEvent = new HitEvent();
        hitEvent.InstigatorId = instigatorId;
        hitEvent.TargetId = targetId;
        hitEvent.Hit = hitData;
        hitEvent.Result = hitResult;
        HitEvents.Add(hitEvent);
    }

    public void ClearAllHitEvents()
    {
        HitEvents.Clear();
    }

    /// <summary>
    /// No file here fires a projectile, so there is none to clear.
    /// </summary>
    public void ClearProjectiles()
    {
    }

    /// <summary>
    /// A paused arbiter neither resolves hits nor updates its state. The second flag is the
    /// callers' form: nothing here eases in or out of a pause.
    /// </summary>
    public void TogglePaused(bool paused, bool immediate)
    {
        IsPaused = paused;
    }

    /// <summary>
    /// Ends the fight's business: pending hits are dropped and the fighters leave the scene.
    /// </summary>
    public void Cleanup()
    {
        ClearProjectiles();
        ClearAllHitEvents();
        foreach (PlayerController fighter in Fighters)
        {
            if (fighter != null)
            {
                Destroy(fighter.gameObject);
            }
        }
    }
}
