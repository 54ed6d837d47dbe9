/*
 * Runs a scripted special-attack cinematic between the two fighters, then returns the match to
 * normal play or to a knockout result. OnEnter makes both fighters immune, takes a stage object
 * from the pool or instantiates the prefab, wires its callbacks, assigns the actors and starts
 * playback, reversed when the instigator id is 1. The stage callbacks then drive the flow: the
 * camera switch puts the target into "Cinematic", stage start lifts immunity, and stage finish
 * repositions the fighters and picks the next arbiter state. A resolved death blow, or a depleted
 * target at the end, reaches HandleKnockout, which fires OnFightEnded at most once per entry.
 */
using System;
using UnityEngine;

public class BattleArbiterCinematicSpecialState : BattleArbiterState
{
    public class Config
    {
        /// <summary>
        /// Fighter index 0 or 1; id 1 plays the stage reversed and turns on the flip keyword in
        /// OnStageStarted.
        /// </summary>
        public int InstigatorId;
        public EB.Action OnFightEnded;
    }

    /// <summary>
    /// Read from initArgs in OnEnter and used later by OnStageStarted and HandleKnockout.
    /// </summary>
    Config _config;

    /// <summary>
    /// Cleared in OnExit; Update treats a null stage as a finished cinematic.
    /// </summary>
    TFormMatineeStage _stage;

    PlayerController _instigator;
    PlayerController _target;

    /// <summary>
    /// Sequence number stamped on each reported hit: the first hit carries 0, the second 1, and so
    /// on.
    /// </summary>
    int _hitIndex;

    /// <summary>
    /// Keeps OnFightEnded to one call even when a death blow resolves and the target is also
    /// depleted at stage end.
    /// </summary>
    bool _registeredKO;

    /// <summary>
    /// Indexed by fighter index; puts the fighters 30 units apart on x, facing each other with the
    /// rotations below.
    /// </summary>
    static Vector3[] PostCinematicPositions =
    {
        new Vector3(-15f, 0f, 0f),   // 1P faces Right
        new Vector3(15f, 0f, 0f),    // 2P faces Left
    };

    public static Vector3[] PostCinematicRotations =
    {
        new Vector3(0f, 90f, 0f),   // 1P faces Right
        new Vector3(0f, -90f, 0f),  // 2P faces Left
    };

    // ------------------------------------------------------------
    public PlayerController Instigator
    {
        get { return _instigator; }
    }

    // ------------------------------------------------------------
    public void ReportHitEvent(float damagePercent, bool isDeathBlow)
    {
        // After OnExit clears the fighters, late calls report nothing; _instigator is tested with
        // Unity's object truthiness, so a destroyed fighter also counts as missing.
        if (this.StateMachine != null && _instigator && _target != null)
        {
            var hitData = new HitData();
            hitData.AttackLevel = AttackLevel.Special3;
            hitData.Damage = damagePercent;
            // The same percentage is used for both damage and mana.
            hitData.Mana = damagePercent;
            hitData.DeathBlow = isDeathBlow;
            hitData.HitIndex = _hitIndex;

            var hitResult = new HitResultData();
            hitResult.AttackLevel = AttackLevel.Special3;
            hitResult.OriginalInstigatorId = _instigator.Id;
            hitResult.InstigatorId = _instigator.Id;
            hitResult.TargetId = _target.Id;

            // Only a death blow sets LastHit; other hits keep the default flags.
            if (isDeathBlow)
            {
                hitResult.Flags = HitResultFlags.LastHit;
            }

            hitResult.HitIndex = _hitIndex;

            this.StateMachine.ReportHitEvent(_instigator.Id, _target.Id, hitData, hitResult, true);

            // Advances only when a hit was actually reported.
            _hitIndex++;
        }
    }

    // ------------------------------------------------------------
    public override void OnEnter(object initArgs)
    {
        _config = initArgs as Config;

        // The target is always the instigator's opponent.
        _instigator = this.StateMachine.GetFighter(_config.InstigatorId);
        _target = _instigator.Opponent;

        // Player-related setup
        for (int i = 0; i < 2; ++i)
        {
            // Immunity is lifted in OnStageStarted, so neither fighter can be hurt between entry
            // and actual stage start.
            PlayerController player = this.StateMachine.GetFighter(i);
            player.SetDamageImmunity(true);
            player.SetInvulnerability(true);
            player.BuffsController.Pause(true);
        }

        // Init matinee stage
        _stage = InitStage(
            _instigator,
            ObjectPoolManager.Instance.Use<GameObject>(BattleArbiter.MatineeObjectPoolCategory[_config.InstigatorId], _instigator.References.SpecialStagePrefab.name)
        );

        // Initialize matinee stage callbacks
        _stage.onStartCameraSwitchCallback = EB.SafeAction.Wrap(this.StateMachine, new EB.Action(OnStartCameraSwitch));
        _stage.onStageStartCallback = EB.SafeAction.Wrap(this.StateMachine, new EB.Action(OnStageStarted));
        _stage.onStageFinishedCallback = EB.SafeAction.Wrap(this.StateMachine, new EB.Action(OnStageFinished));

        // Initialize matinee stage actors
        _stage.AssignActor(0, _instigator.gameObject);
        // Slot 0 is always the instigator and slot 1 the target, whichever side attacked.
        _stage.AssignActor(1, _target.gameObject);

        // Initialize matinee stage filter
        _stage.playbackFilter = _target.CharacterData.SpecialStage;
        // Lets a stop, including the one in OnExit, return actors and curves to their reset state.
        _stage._resetActorsOnStop = true;
        _stage._resetCurvesOnStop = true;

        // Instigator 1 is the second player, so the stage plays mirrored; OnStageStarted repeats
        // this test.
        bool isReverse = (_config.InstigatorId == 1);

        _stage.Play(isReverse, !BattleArbiter.PreloadMatinee);

        // Instigator-related
        _instigator.StatModifierController.ApplyStatModifier("gp_sp3_minhp", true, false);
        // Each cinematic numbers its hits from 0.
        _hitIndex = 0;

        // Clear state
        this.StateMachine.ClearProjectiles();
        this.StateMachine.ClearAllHitEvents();

        // Reset per entry so a previous knockout does not block this one.
        _registeredKO = false;

        // Register for events
        this.StateMachine.OnResolveHit += OnHitResolved;
    }

    public override void OnExit()
    {
        // Pairs with the subscription in OnEnter; without it the handler would stay attached and
        // react to hits in later states.
        this.StateMachine.OnResolveHit -= OnHitResolved;

        if (_stage != null
            && _stage.IsPlaying)
        {
            _stage.Stop();
        }

        if (_instigator != null
            && _instigator.BuffsController != null)
        {
            // Removes the buff created by the "gp_sp3_minhp" modifier applied in OnEnter.
            _instigator.BuffsController.RemoveBuffsByID("gp_sp3_minhp", -1, BuffRemoveFlags.expire);            
        }

        // Restores the setting OnStageStarted turned off.
        HudFloatingText.ConstrainPositionOnScreen = true;

        // Once these are null, ReportHitEvent does nothing.
        _stage = null;
        _instigator = null;
        _target = null;
    }

    public override void Update()
    {
        if (_stage == null)
        {
            // Runs the finish path straight away when no stage is held.
            OnStageFinished();
            return;
        }
    }

    void OnStartCameraSwitch()
    {
        if (_target != null)
        {
            // Remember target's rotation before switchstate
            Quaternion rot = _target.transform.rotation;

            // Force target into cinematic state so they are ready
            _target.SwitchState("Cinematic");

            // Restore target's rotation
            _target.transform.rotation = rot;
            // The rotation is saved and restored around SwitchState so entering "Cinematic" does
            // not change the target's facing.
            _target.Transform();

            // Reseting Props
            _target.PropsController.Reset(PropInitFlags.MatineeReactor);
        }
    }

    void OnStageStarted()
    {
        // Move matinee slightly up to make players more visible
        if (_stage != null)
        {
            // Uses the active level's special transform when a level is loaded, otherwise the
            // default.
            TransformData transform = LevelData.Active != null ? LevelData.Active.SpecialTransform : TransformData.Default;
            _stage.transform.position = transform.Position;
        }

        bool isReverse = (_config.InstigatorId == 1);
        for (int i = 0; i < 2; ++i)
        {
            PlayerController player = this.StateMachine.GetFighter(i);
            // Immunity ends only now that playback has begun, so the scripted hits can land.
            player.SetDamageImmunity(false);
            player.SetInvulnerability(false);
            player.BuffsController.Pause(false);

            // Keyword is on only when the second player is the instigator, matching the reversed
            // playback.
            player.gameObject.ToggleMaterialKeyword(isReverse, "EBG_FLIP_PLAYER_AXIS_ON");
        }

        // Floating text may leave the screen while the stage plays.
        HudFloatingText.ConstrainPositionOnScreen = false;
    }

    void OnStageFinished()
    {
        // Align player back to facing each other on origin
        for (int i = 0; i < 2; ++i)
        {
            PlayerController player = this.StateMachine.GetFighter(i);
            player.enabled = true;
            player.Reference.transform.localScale = BattleArbiter.FighterReferenceScales[i];
            player.transform.position = PostCinematicPositions[i];
            player.transform.eulerAngles = PostCinematicRotations[i];

            player.PropsController.Reset(PropInitFlags.Gameplay);

            // Keyword on for fighter 1 only, so after any cinematic the second player is flipped
            // and the first is not.
            player.gameObject.ToggleMaterialKeyword(i != 0, "EBG_FLIP_PLAYER_AXIS_ON");
        }

        // Switch match states
        if (_target.IsHealthDepleted == false)
        {
            // Target survived: brief 0.2 hit stun, then a stand-up reaction.
            this.StateMachine.CameraController.UpdateCamera(true);
            _target.ApplyHitStun(0.2f);
            _target.SwitchState("HitReact", PlayerController.AnimStates.StandupFromBack);

            _instigator.SwitchState("Idle");
            // Both depleted means a mutual knockout, a draw.
            if (_instigator.IsHealthDepleted == false)
            {
                this.StateMachine.SwitchState("Main");
            }
            else
            {
                // mutual-ko = draw
                _instigator.SwitchState("Dead");

                // Wait for both players to recover from death animation
                this.StateMachine.SwitchState("WaitForKnockout");
            }
        }
        else
        {
            // No overlay on this path; if a death blow already registered the knockout, this call
            // does nothing.
            HandleKnockout(false);            
            this.StateMachine.SwitchState("Outro");
        }
    }

    // ------------------------------------------------------------
    public static TFormMatineeStage InitStage(PlayerController player, GameObject matineeStageGameObj)
    {
        // A pooled object is detached from its pool parent; with none, a fresh instance of the
        // fighter's prefab is made.
        if (matineeStageGameObj != null)
        {
            matineeStageGameObj.transform.parent = null;
        }
        else
        {
            matineeStageGameObj = GameObject.Instantiate(player.References.SpecialStagePrefab);
        }

        // Pooled objects may be stored inactive.
        if (matineeStageGameObj.activeSelf == false)
        {
            matineeStageGameObj.SetActive(true);
        }

        return matineeStageGameObj.GetComponent<TFormMatineeStage>();
    }

    // ------------------------------------------------------------
    public static void SetStageTransform(
        Transform matineeStageTrans, bool isMirrored)
    {
        if (matineeStageTrans != null)
        {
            TransformData transformData = LevelData.Active != null ? LevelData.Active.SpecialTransform : TransformData.Default;
            // Applies the level transform, mirrored when asked, then copies position and rotation
            // onto the stage component.
            transformData.Set(matineeStageTrans, isMirrored);

            GameObject matineeStageGameObj = matineeStageTrans.gameObject;
            TFormMatineeStage matineeStage = matineeStageGameObj.GetComponent<TFormMatineeStage>();

            if (matineeStage != null)
            {
                matineeStage.position = transformData.Position;
                matineeStage.rotation = transformData.Rotation;
            }
        }
    }

    // ------------------------------------------------------------
    void OnHitResolved(HitResultData result)
    {
        // Only death blows end the fight here.
        if (result.IsDeathBlow)
        {
            HandleKnockout(true);
        }
    }

    // ------------------------------------------------------------
    void HandleKnockout(bool showOverlay)
    {
        if (_registeredKO == false)
        {
            if (showOverlay)
            {
                // Target id 1 is the second player, so a KO of it means player 1 wins.
                var overlayName = _target.Id == 1
                    ? HudOverlaysController.OverlayName.KO_PLAYER1_WIN
                    : HudOverlaysController.OverlayName.KO_PLAYER2_WIN;

                this.StateMachine.HudScreen.PlayOverlay(overlayName);
            }

            // Called before the flag is set; a second knockout in this entry skips both.
            _config.OnFightEnded();
            _registeredKO = true;
        }
    }
}
