using System;
using System.Collections.Generic;
using System.Reflection;
using EB.Rendering;
using UnityEngine;
using Xunit;
using static Game.Tests.MoveEventTests;

namespace Game.Tests
{
    public class BattleTests : IDisposable
    {
        public BattleTests()
        {
            // xUnit builds a new instance for each test, so this Reset gives every test an empty
            // scene, time and frame count at zero and a 1280x720 screen.
            StandInEngine.Reset();
        }

        public void Dispose()
        {
            // Resetting again after the test keeps its objects and clock from reaching whatever
            // test runs next.
            StandInEngine.Reset();
        }

        // ---- the fight

        /// <summary>A fighter with a drawn model and a sword shown in gameplay only.</summary>
        static PlayerController Fighter(string name, float x)
        {
            var fighter = new GameObject(name).AddComponent<PlayerController>();
            fighter.transform.position = new Vector3(x, 0f, 0f);
            // Reference is the model child; the only renderer is placed on it, so Flipped reads
            // the flip keyword from this material.
            fighter.Reference = Child(fighter.gameObject, "Model", Vector3.zero);
            fighter.Reference.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Fighter"));
            var sword = Child(fighter.gameObject, "Sword", Vector3.zero);
            // The sword is a prop shown in gameplay only; the first test expects it hidden during
            // the cinematic and shown again in the outro.
            fighter.gameObject.AddComponent<PropsController>().Props.Add(new PropsController.Prop { Name = "Sword", Object = sword, ShownOn = PropInitFlags.Gameplay });
            return fighter;
        }

        static bool Flipped(PlayerController fighter)
        {
            // A fighter counts as flipped when the keyword EBG_FLIP_PLAYER_AXIS_ON is enabled on
            // its model's material.
            return fighter.Reference.GetComponent<Renderer>().material.IsKeywordEnabled("EBG_FLIP_PLAYER_AXIS_ON");
        }

        /// <summary>The fight after its first frame, with a stage of two hits that the pool holds when pooled.</summary>
        static BattleArbiter Fight(bool pooled, params TFormMatineeStage.Hit[] hits)
        {
            var left = Fighter("Left", -5f);
            var right = Fighter("Right", 5f);
            // The right model's 1.5 scale is what the first test expects back in the outro after
            // it sets the scale to 3 mid-cinematic.
            right.Reference.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            // The first test expects "Large" as the stage's playback filter even though the right
            // fighter instigates there.
            left.CharacterData.SpecialStage = "Large";

            var stagePrefab = new GameObject("Stage");
            // The prefab is inactive, so StandInEngine.Collect skips it and its stage never
            // receives Start or Update; only the spawned copy plays.
            stagePrefab.SetActive(false);
            var stage = stagePrefab.AddComponent<TFormMatineeStage>();
            // With StartTime 0.05, a RunFor(0.2) is already past the stage's start but before any
            // hit at 0.25.
            stage.StartTime = 0.05f;
            stage.Hits.AddRange(hits);
            left.References.SpecialStagePrefab = stagePrefab;
            right.References.SpecialStagePrefab = stagePrefab;
            var pools = new GameObject("Pools").AddComponent<ObjectPoolManager>();
            if (pooled)
            {
                // Only the pooled fights register the prefab with the pool; the first test expects
                // the playing copy to be named "Stage(Clone)".
                pools.Prefabs.Add(stagePrefab);
            }
            // The first test expects the playing stage to stand at this special position, (0, 2,
            // 0).
            new GameObject("Level").AddComponent<LevelData>().SpecialTransform.Position = new Vector3(0f, 2f, 0f);

            var arbiter = new GameObject("Arbiter").AddComponent<BattleArbiter>();
            arbiter.Fighters = new[] { left, right };
            arbiter.CameraController = new GameObject("FightCamera").AddComponent<BattleCameraController>();
            arbiter.CameraController.Arbiter = arbiter;
            arbiter.HudScreen = new GameObject("Hud").AddComponent<HudOverlaysController>();
            // Both KO objects start inactive so a test can tell which one the fight's end turns
            // on: PLAYER1 for fighter 0, PLAYER2 for fighter 1.
            Child(arbiter.HudScreen.gameObject, "KO_PLAYER1_WIN", Vector3.zero).SetActive(false);
            Child(arbiter.HudScreen.gameObject, "KO_PLAYER2_WIN", Vector3.zero).SetActive(false);
            // One frame runs Start on every behaviour in the scene before a test switches the
            // arbiter's state.
            StandInEngine.RunFrame();
            return arbiter;
        }

        static TFormMatineeStage PlayingStage()
        {
            // Takes the first stage found; the tests expect it to be the started copy, not the
            // inactive prefab.
            return UnityEngine.Object.FindObjectsOfType<TFormMatineeStage>()[0];
        }

        [Fact]
        public void CinematicSpecialOfTheRightFighterLandsTheDeathBlowAndEndsInTheOutro()
        {
            // Damage 0.25 plus 0.75 adds up to 1, and only the second hit is marked as the death
            // blow.
            var arbiter = Fight(true,
                new TFormMatineeStage.Hit { Time = 0.25f, DamagePercent = 0.25f },
                new TFormMatineeStage.Hit { Time = 0.55f, DamagePercent = 0.75f, DeathBlow = true });
            var left = arbiter.GetFighter(0);
            var right = arbiter.GetFighter(1);
            var results = new List<HitResultData>();
            arbiter.OnResolveHit += results.Add;
            int fightsEnded = 0;

            // InstigatorId 1 is the right fighter; the callback counts fight endings so the test
            // can require exactly one.
            arbiter.SwitchState("CinematicSpecial", new BattleArbiterCinematicSpecialState.Config { InstigatorId = 1, OnFightEnded = () => fightsEnded++ });

            Assert.True(left.IsDamageImmune && left.IsInvulnerable && left.BuffsController.IsPaused);
            Assert.True(right.IsDamageImmune && right.IsInvulnerable && right.BuffsController.IsPaused);
            // Only the instigator is expected to get the gp_sp3_minhp buff, and it is expected
            // gone again in the outro.
            Assert.True(right.BuffsController.HasBuff("gp_sp3_minhp"));
            var stage = PlayingStage();
            Assert.Equal("Stage(Clone)", stage.name);
            // Reversed playback is expected when the right fighter instigates; the second test,
            // with instigator 0, expects it not reversed.
            Assert.True(stage.IsPlaying && stage.IsReversed);
            Assert.Equal("Large", stage.playbackFilter);

            // 0.2 s in, the stage is running but no hit has landed yet.
            StandInEngine.RunFor(0.2f);
            Assert.Equal("Cinematic", left.State);
            Assert.False(left.transform.Find("Sword").gameObject.activeSelf);
            Assert.False(left.IsDamageImmune || right.IsInvulnerable || right.BuffsController.IsPaused);
            Assert.True(Flipped(left) && Flipped(right));
            Near(new Vector3(0f, 2f, 0f), stage.transform.position);
            Assert.False(HudFloatingText.ConstrainPositionOnScreen);
            // Scaling the right model to 3 here lets the outro assertions show that the scale goes
            // back to 1.5.
            right.Reference.transform.localScale = new Vector3(3f, 3f, 3f);

            // One more second carries game time past both hits at 0.25 and 0.55 and the end of the
            // stage.
            StandInEngine.RunFor(1f);
            Assert.Equal(2, results.Count);
            Assert.Equal(AttackLevel.Special3, results[0].AttackLevel);
            Assert.Equal(0, results[0].HitIndex);
            Assert.Equal(HitResultFlags.None, results[0].Flags);
            Assert.False(results[0].IsDeathBlow);
            Assert.Equal(1, results[1].HitIndex);
            // Only the last hit carries the LastHit flag; the first hit has no flags at all.
            Assert.Equal(HitResultFlags.LastHit, results[1].Flags);
            Assert.True(results[1].IsDeathBlow);
            Assert.Equal(1, results[1].InstigatorId);
            Assert.Equal(0, results[1].TargetId);
            // The right fighter, player 2, landed the death blow, so its KO banner is the one
            // shown.
            Assert.True(arbiter.HudScreen.transform.Find("KO_PLAYER2_WIN").gameObject.activeSelf);
            Assert.Equal(1, fightsEnded);

            Assert.Equal("Outro", arbiter.CurrentStateName);
            // In the outro the fighters stand at -15 and 15 on x and face each other, left towards
            // +x and right towards -x.
            Near(new Vector3(-15f, 0f, 0f), left.transform.position);
            Near(new Vector3(15f, 0f, 0f), right.transform.position);
            Near(Vector3.right, left.transform.forward);
            Near(-Vector3.right, right.transform.forward);
            Near(new Vector3(1.5f, 1.5f, 1.5f), right.Reference.transform.localScale);
            Assert.True(left.transform.Find("Sword").gameObject.activeSelf);
            // After the cinematic, only the right fighter stays flipped, the same as in the second
            // test's return to the main fight.
            Assert.True(!Flipped(left) && Flipped(right));
            Assert.False(right.BuffsController.HasBuff("gp_sp3_minhp"));
            Assert.True(HudFloatingText.ConstrainPositionOnScreen);
        }

        [Fact]
        public void CinematicSpecialThatLeavesTheTargetStandingGoesBackToTheMainFight()
        {
            // Not pooled, with one 50% hit and no death blow, so the target survives.
            var arbiter = Fight(false, new TFormMatineeStage.Hit { Time = 0.25f, DamagePercent = 0.5f });
            var left = arbiter.GetFighter(0);
            var right = arbiter.GetFighter(1);

            arbiter.SwitchState("CinematicSpecial", new BattleArbiterCinematicSpecialState.Config { InstigatorId = 0 });
            Assert.False(PlayingStage().IsReversed);
            StandInEngine.RunFor(0.2f);
            // With the left fighter instigating, neither model is flipped during the cinematic.
            Assert.False(Flipped(left) || Flipped(right));
            // 0.9 s more ends the stage, which hands control back to the main state.
            StandInEngine.RunFor(0.9f);

            Assert.Equal(0.5f, right.Health);
            Assert.Equal("Main", arbiter.CurrentStateName);
            // The surviving target is expected to get up from its back and stay hit-stunned, while
            // the instigator goes back to Idle.
            Assert.Equal("HitReact", right.State);
            Assert.Equal(PlayerController.AnimStates.StandupFromBack, right.StateAnimation);
            Assert.True(right.IsHitStunned);
            Assert.Equal("Idle", left.State);
            // The fight camera is expected back at its controller's Offset once the main fight
            // resumes.
            Near(arbiter.CameraController.Offset, arbiter.CameraController.transform.position);
            Assert.True(!Flipped(left) && Flipped(right));
        }

        [Fact]
        public void ADeathBlowInTheStagesLastFrameStillEndsTheFight()
        {
            // The hits add up to 1.1 of damage, and the death blow lands at 0.5, the same time as
            // the stage's end set below.
            var arbiter = Fight(false,
                new TFormMatineeStage.Hit { Time = 0.2f, DamagePercent = 0.5f },
                new TFormMatineeStage.Hit { Time = 0.5f, DamagePercent = 0.6f, DeathBlow = true });
            int fightsEnded = 0;
            arbiter.SwitchState("CinematicSpecial", new BattleArbiterCinematicSpecialState.Config { InstigatorId = 0, OnFightEnded = () => fightsEnded++ });
            // Duration is set on the playing copy after the switch, so the death blow falls on the
            // stage's last frame.
            PlayingStage().Duration = 0.5f;
            StandInEngine.RunFor(1f);

            Assert.Equal("Outro", arbiter.CurrentStateName);
            // The left fighter, player 1, wins here, so PLAYER1's KO banner is expected.
            Assert.True(arbiter.HudScreen.transform.Find("KO_PLAYER1_WIN").gameObject.activeSelf);
            Assert.Equal(1, fightsEnded);
        }

        [Fact]
        public void ExitStateUnpausesCleansUpAndDestroysTheArbiter()
        {
            // A pooled fight with no hits; the pause and the queued hit event give the exit state
            // something to undo.
            var arbiter = Fight(true);
            var left = arbiter.GetFighter(0);
            arbiter.TogglePaused(true, false);
            arbiter.ReportHitEvent(0, 1, new HitData(), new HitResultData(), false);

            arbiter.SwitchState("Exit");
            // Unpausing and clearing the hit events are expected at once, without waiting for a
            // frame.
            Assert.False(arbiter.IsPaused);
            Assert.Empty(arbiter.HitEvents);
            // StandInEngine destroys pending objects at the end of RunFrame, so the arbiter and
            // fighters are only gone after this frame.
            StandInEngine.RunFrame();
            Assert.True(arbiter == null && left == null);
            Assert.Null(BattleArbiter.Instance);
        }

        // ---- the shared camera

        static TformSharedCameraController.TformSharedCameraSettings CameraSettings(string requester, TformSharedCameraController.Priority priority)
        {
            // Settings name their requester and priority only; the base settings below also get a
            // parent anchor.
            return new TformSharedCameraController.TformSharedCameraSettings { Requester = requester, CameraPriority = priority };
        }

        [Fact]
        public void SharedCameraGoesToTheStrongestRequestAndBackToTheBaseOnDisconnect()
        {
            var baseAnchor = new GameObject("BaseAnchor").transform;
            var boardAnchor = new GameObject("BoardAnchor").transform;
            // A scene camera with a deferred-camera component; the test expects the controller to
            // move it between the anchors.
            new GameObject("Camera", typeof(Camera), typeof(EBDeferredCamera));
            var controller = new GameObject("SharedCamera").AddComponent<TformSharedCameraController>();
            var baseCamera = CameraSettings("Base", TformSharedCameraController.Priority.None);
            baseCamera.Parent = baseAnchor;
            // Written by reflection into the private field _baseCamera, so renaming that field
            // breaks this test at run time, not at compile time.
            typeof(TformSharedCameraController).GetField("_baseCamera", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, baseCamera);
            controller.CameraSettingsList.Add(CameraSettings("Board", TformSharedCameraController.Priority.Board));
            controller.CameraSettingsList.Add(CameraSettings("Fight", TformSharedCameraController.Priority.Fight));
            // Instance is expected to be set as soon as the component is added, before any frame
            // runs.
            Assert.Same(controller, TformSharedCameraController.Instance);

            StandInEngine.RunFrame();
            Assert.False(controller.IsActive());
            var camera = controller.RequestCamera("Board", boardAnchor);
            Assert.Same(boardAnchor, camera.transform.parent);
            Assert.True(controller.IsCurrentCamera("Board"));
            // A request makes Board current and parents the camera at once, but IsActive only
            // turns true after the next frame.
            Assert.False(controller.IsActive());
            StandInEngine.RunFrame();
            Assert.True(controller.IsActive());

            controller.RequestCamera("Fight");
            Assert.True(controller.IsCurrentCamera("Fight"));
            // Fight outranks Board while it holds the camera; returning it falls back to the Board
            // request that is still open.
            controller.ReturnCamera("Fight");
            Assert.True(controller.IsCurrentCamera("Board"));
            Assert.Null(controller.RequestCamera("Chat"));
            // Assert.Throws needs the exact type Exception, not a subclass, for a requester that
            // has no settings.
            Assert.Throws<Exception>(() => controller.GetCameraSettings("Chat"));

            // A disconnect drops the open requests, turns the camera off and sends it back to the
            // base anchor.
            controller.HandleOnDisconnect();
            Assert.False(controller.IsCurrentCamera("Board"));
            Assert.False(controller.IsActive());
            Assert.Same(baseAnchor, camera.transform.parent);
        }

        // ---- contact shadows

        /// <summary>
        /// A fighter at the origin: hip 9.2 up at (1, 2), left foot 0.5 up at x = -1, right foot
        /// 1.5 up at x = 1 turned to face +x, vehicle bone 9.2 up at x = 3, and a deferred camera.
        /// </summary>
        static ContactShadow ShadowedFighter()
        {
            var fighter = new GameObject("Fighter");
            fighter.AddComponent<PlayerController>();
            Child(fighter, "Spine", new Vector3(1f, 9.2f, 2f));
            Child(fighter, "LeftFoot", new Vector3(-1f, 0.5f, 0f));
            // Turned 90 degrees about y, the right foot's forward points along +x, which the
            // OffsetRight test relies on.
            Child(fighter, "RightFoot", new Vector3(1f, 1.5f, 0f)).transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            // COG is the vehicle bone; renaming it in a later test leaves the rig without one.
            Child(fighter, "COG", new Vector3(3f, 9.2f, 0f));
            new GameObject("Camera", typeof(Camera), typeof(EBDeferredCamera));
            var shadow = fighter.AddComponent<ContactShadow>();
            // A vehicle texture is needed for a vehicle shadow to be made at all.
            shadow.TextureVehicle = new Texture();
            return shadow;
        }

        static Material ShadowMaterial(ContactShadow shadow, string name)
        {
            return shadow.transform.Find(name).GetComponent<Renderer>().material;
        }

        static Matrix4x4 Placement(ContactShadow shadow, string name)
        {
            return ShadowMaterial(shadow, name).GetMatrix(Shader.PropertyToID("_ContactShadowObj2World"));
        }

        static float Alpha(ContactShadow shadow, string name)
        {
            return ShadowMaterial(shadow, name).GetFloat(Shader.PropertyToID("_Alpha"));
        }

        /// <summary>The place of the matrix, and where it sends the quad's x and z axes.</summary>
        static void Placed(Vector3 position, Vector3 xAxis, Vector3 zAxis, Matrix4x4 m)
        {
            Near(position, m.MultiplyPoint(Vector3.zero));
            Near(xAxis, new Vector3(m[0, 0], m[1, 0], m[2, 0]));
            Near(zAxis, new Vector3(m[0, 2], m[1, 2], m[2, 2]));
        }

        [Fact]
        public void ShadowsLieUnderTheirBonesSizedAndFadedByHeight()
        {
            var shadow = ShadowedFighter();
            // Turning the hip shadow 90 degrees about y sends the quad's x axis to -z and its z
            // axis to +x, as checked below.
            shadow.DegreeOffsetHip = 90f;
            // The right foot's offset is 1 along its forward (+x), moving its shadow from x = 1 to
            // x = 2.
            shadow.OffsetRight = new Vector2(0f, 1f);

            shadow.ShowShadows();
            var hipMesh = shadow.transform.Find("HipShadow").GetComponent<MeshFilter>().sharedMesh;
            // The hip quad is 2.8 wide, centred on its origin with corners at ±1.4, and sits 0.01
            // up; uv[0] is (0, 0) when the quad is not flipped.
            Near(new Vector3(-1.4f, 0.01f, -1.4f), hipMesh.vertices[0]);
            Assert.Equal(new Vector2(0f, 0f), hipMesh.uv[0]);
            StandInEngine.RunFrame();

            // Hip: (9.2 - 6.4) / 5.6 = 0.5, so alpha 0.5 and size lerp(2.8, 4, 0.5) = 3.4, turned 90.
            Placed(new Vector3(1f, 0.02f, 2f), new Vector3(0f, 0f, -3.4f), new Vector3(3.4f, 0f, 0f), Placement(shadow, "HipShadow"));
            // The precision argument 3 makes xUnit round both values to three decimal places
            // before comparing.
            Assert.Equal(0.5f, Alpha(shadow, "HipShadow"), 3);
            // Left foot: 0.5 / 2 = 0.25, so alpha 0.75 and size 15, mirrored in x and rolled 180.
            Placed(new Vector3(-1f, 0.02f, 0f), new Vector3(15f, 0f, 0f), new Vector3(0f, 0f, 15f), Placement(shadow, "LeftFootShadow"));
            Assert.Equal(0.75f, Alpha(shadow, "LeftFootShadow"), 3);
            // Right foot: offset 1 along the foot's forward (+x); 1.5 / 2 = 0.75, so alpha 0.25 and size 25, turned 90.
            Placed(new Vector3(2f, 0.02f, 0f), new Vector3(0f, 0f, -25f), new Vector3(25f, 0f, 0f), Placement(shadow, "RightFootShadow"));
            Assert.Equal(0.25f, Alpha(shadow, "RightFootShadow"), 3);
            // The vehicle's shadow shows only as the fighter's fade out.
            Assert.Equal(0f, Alpha(shadow, "VehicleShadow"), 3);
        }

        [Fact]
        public void ShadowsFadeHideEnableAndFlip()
        {
            var shadow = ShadowedFighter();
            shadow.ShowShadows();
            // Fade timing runs from game time 10, so RunFrame(0.625) ends at 10.625.
            StandInEngine.SetTime(10f);
            shadow.Fade(ContactShadow.eFADE.Out);

            // 0.625 s on: 0.5 s of delay, then half of the 0.25 s fade.
            StandInEngine.RunFrame(0.625f);
            Assert.Equal(0.25f, Alpha(shadow, "HipShadow"), 3);
            // The hip and the vehicle bone both sit 9.2 up, giving a height alpha of 0.5, and the
            // fade is halfway, so both read 0.25.
            Assert.Equal(0.25f, Alpha(shadow, "VehicleShadow"), 3);

            shadow.EnableShadows(false);
            // Disabling takes effect on the renderers at once, with no frame in between.
            Assert.False(shadow.transform.Find("LeftFootShadow").GetComponent<Renderer>().enabled);

            shadow.FlipFeetShadow(true);
            // Flipping the feet mirrors the quad's u, so uv[0] becomes (1, 0) where the unflipped
            // hip quad has (0, 0).
            Assert.Equal(new Vector2(1f, 0f), shadow.transform.Find("RightFootShadow").GetComponent<MeshFilter>().sharedMesh.uv[0]);

            shadow.HideShadows();
            // The shadow objects are only gone after a frame, which fits destroys that run at the
            // end of the frame.
            StandInEngine.RunFrame();
            Assert.Null(shadow.transform.Find("HipShadow"));
            Assert.Null(shadow.transform.Find("VehicleShadow"));
        }

        [Fact]
        public void FootShadowsStartHalfwayToTheirBonesAsTheHipDoes()
        {
            var shadow = ShadowedFighter();
            shadow.ShowShadows();
            // Before any frame runs, each shadow sits halfway between the fighter's origin and its
            // bone, e.g. the spine at (1, 9.2, 2) gives (0.5, 4.6, 1).
            Near(new Vector3(0.5f, 4.6f, 1f), shadow.transform.Find("HipShadow").position);
            Near(new Vector3(-0.5f, 0.25f, 0f), shadow.transform.Find("LeftFootShadow").position);
            Near(new Vector3(0.5f, 0.75f, 0f), shadow.transform.Find("RightFootShadow").position);
        }

        [Fact]
        public void VehicleTextureOnARigWithoutAVehicleBoneLeavesTheOtherShadows()
        {
            var shadow = ShadowedFighter();
            // Without a bone named COG there is no vehicle bone, so the vehicle texture alone
            // makes no vehicle shadow.
            shadow.transform.Find("COG").name = "Hood";
            shadow.ShowShadows();
            StandInEngine.RunFrame();
            Assert.Null(shadow.transform.Find("VehicleShadow"));
            // The left foot keeps the same 0.75 alpha as in the full rig.
            Assert.Equal(0.75f, Alpha(shadow, "LeftFootShadow"), 3);
        }

        [Fact]
        public void CopyTakesTheFootHeightLimit()
        {
            // The source has no bones; only its foot height limit is expected to carry over
            // through Copy.
            var source = new GameObject("Source").AddComponent<ContactShadow>();
            source.MaxYFoot = 4f;
            var shadow = ShadowedFighter();
            shadow.Copy(source);
            StandInEngine.RunFrame();
            // 0.5 / 4 = 0.125.
            Assert.Equal(0.875f, Alpha(shadow, "LeftFootShadow"), 3);
        }

        [Fact]
        public void VehicleShadowKeepsItsOffset()
        {
            var shadow = ShadowedFighter();
            // The vehicle offset's two components move the shadow along x and z, so the bone at x
            // = 3 gives a shadow at (3, 0.02, 2).
            shadow.OffsetVehicle = new Vector2(0f, 2f);
            shadow.ShowShadows();
            StandInEngine.RunFrame();
            Near(new Vector3(3f, 0.02f, 2f), Placement(shadow, "VehicleShadow").MultiplyPoint(Vector3.zero));
        }

        // ---- the HUD

        [Fact]
        public void GesturesOverlayShowsTheGestureAndFadesThePanel()
        {
            // TestGame.Start brings up the game's UI, so the window manager can open the overlay
            // on the Screen layer.
            TestGame.Start();
            WindowManager.Instance.Open(RobotsWindowLayer.Screen, "HudGesturesOverlay");
            var overlay = TestGame.Find("RobotsScreen/HudGesturesOverlay").GetComponent<HudGesturesOverlay>();
            // The empty path is the Pivot widget itself, whose alpha and rendering show the
            // panel's fade.
            Func<string, UIWidget> widget = path => overlay.transform.Find("Pivot" + path).GetComponent<UIWidget>();
            Func<string, string> text = name => ((UILabel)widget("/" + name)).text;
            Assert.False(widget("").isRendering);

            overlay.PlayGesture(HudGesturesOverlay.Gesture.Sidestep);
            // The labels hold localisation keys, not translated text.
            Assert.Equal("ID_TUT_FIGHT_RANGE_SIDESTEP", text("TitleLabel"));
            Assert.Equal("ID_TUT_FIGHT_SWIPE", text("InstructionLabel"));
            Assert.Equal("ID_TUT_FIGHT_SWIPE_UP_OR_DOWN", text("OrientationLabel"));
            Assert.True(widget("/SwipeUpDownGesture").isRendering);
            Assert.False(widget("/HoldGesture").isRendering);
            Assert.True(widget("").isRendering);
            // 0.3 s is enough for the panel to fade fully in.
            StandInEngine.RunFor(0.3f);
            Assert.Equal(1f, widget("").alpha);

            overlay.PlayGesture(HudGesturesOverlay.Gesture.Dodge);
            // Dodge has no orientation, so that label is emptied and the sidestep's up/down icon
            // gives way to the plain swipe icon.
            Assert.Equal("", text("OrientationLabel"));
            Assert.False(widget("/SwipeUpDownGesture").isRendering);
            Assert.True(widget("/SwipeGesture").isRendering);

            overlay.Stop();
            Assert.False(widget("/SwipeGesture").isRendering);
            // Stop hides the gesture at once, but the panel keeps rendering until its fade-out is
            // done.
            Assert.True(widget("").isRendering);
            StandInEngine.RunFor(0.3f);
            Assert.False(widget("").isRendering);
            Assert.Equal(0f, widget("").alpha);
        }

        [Fact]
        public void LevelUpResetClearsTheAnimatorFlagsOnLeavingTheState()
        {
            var animator = new GameObject("Hero").AddComponent<Animator>();
            string[] flags = { "doLevelUp", "doRankUp", "doForge" };
            foreach (var flag in flags)
            {
                // Flags are set and read through their hashes, as the script under test also uses
                // them.
                animator.SetBool(Animator.StringToHash(flag), true);
            }

            // OnStateExit is called directly because the animator here plays no states.
            new LevelUpResetAnimParameter().OnStateExit(animator, new AnimatorStateInfo(), 0);

            foreach (var flag in flags)
            {
                Assert.False(animator.GetBool(Animator.StringToHash(flag)));
            }
        }
    }
}
