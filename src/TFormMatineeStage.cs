// Stand-in for the in-house cinematic player (Matinee) under the game's special stages: it keeps
// the stage's actors and runs its timeline by the clock (the cut to the stage's camera, the
// stage's start, its hits, its end); no animation, camera or curve is played.
using System.Collections.Generic;
using UnityEngine;

public class TFormMatineeStage : MonoBehaviour
{
    /// <summary>
    /// A blow of the stage: when it lands, the share of the special's damage it deals and whether
    /// it is the death blow.
    /// </summary>
    [System.Serializable]
    public class Hit
    {
        public float Time;
        public float DamagePercent;
        public bool DeathBlow;
    }

    public float CameraSwitchTime;
    public float StartTime;
    public float Duration = 1f;
    public List<Hit> Hits = new List<Hit>();

    public EB.Action onStartCameraSwitchCallback;
    public EB.Action onStageStartCallback;
    public EB.Action onStageFinishedCallback;

    /// <summary>
    /// The target's kind of stage, which picks the tracks a stage plays for it.
    /// </summary>
    public string playbackFilter;

    /// <summary>
    /// Whether Stop puts the actors back where Play found them.
    /// </summary>
    public bool _resetActorsOnStop;

    /// <summary>
    /// Whether Stop sets the stage's curves back; this stand-in plays none.
    /// </summary>
    public bool _resetCurvesOnStop;

    /// <summary>
    /// The stage's origin in the level.
    /// </summary>
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;

    public bool IsPlaying { get; private set; }

    /// <summary>
    /// A reversed stage plays mirrored, for the fighter on the right.
    /// </summary>
    public bool IsReversed { get; private set; }

    private readonly GameObject[] _actors = new GameObject[2];
    private readonly Vector3[] _actorPositions = new Vector3[2];
    private readonly Quaternion[] _actorRotations = new Quaternion[2];
    private float _time;

    public void AssignActor(int index, GameObject actor)
    {
        _actors[index] = actor;
    }

    /// <summary>
    /// loadAssets asks the stage to load what it shows as it plays; this stand-in shows nothing.
    /// </summary>
    public void Play(bool isReverse, bool loadAssets)
    {
        for (int i = 0; i < _actors.Length; ++i)
        {
            if (_actors[i] != null)
            {
                _actorPositions[i] = _actors[i].transform.position;
                _actorRotations[i] = _actors[i].transform.rotation;
            }
        }
        IsReversed = isReverse;
        IsPlaying = true;
        _time = -1f;
    }

    public void Stop()
    {
        IsPlaying = false;
        if (_resetActorsOnStop)
        {
            for (int i = 0; i < _actors.Length; ++i)
            {
                if (_actors[i] != null)
                {
                    _actors[i].transform.position = _actorPositions[i];
                    _actors[i].transform.rotation = _actorRotations[i];
                }
            }
        }
    }

    void Update()
    {
        if (!IsPlaying)
        {
            return;
        }
        float previous = _time;
        // The stage ends in the update after the one that reaches its duration, so that the hits of
        // its last frame have been resolved by the fight when it finishes.
        if (previous >= Duration)
        {
            Stop();
            FuseUtil.SafeInvoke(onStageFinishedCallback);
            return;
        }
        _time = previous < 0f ? 0f : _time + Time.deltaTime;

        if (Reached(previous, CameraSwitchTime))
        {
            FuseUtil.SafeInvoke(onStartCameraSwitchCallback);
        }
        if (Reached(previous, StartTime))
        {
            FuseUtil.SafeInvoke(onStageStartCallback);
        }
        // The hits go to the cinematic special that the fight is playing.
        BattleArbiterCinematicSpecialState special = BattleArbiter.Instance != null ? BattleArbiter.Instance.CurrentState as BattleArbiterCinematicSpecialState : null;
        foreach (Hit hit in Hits)
        {
            if (Reached(previous, hit.Time) && special != null)
            {
                special.ReportHitEvent(hit.DamagePercent, hit.DeathBlow);
            }
        }
    }

    private bool Reached(float previous, float time)
    {
        return previous < time && _time >= time;
    }
}
