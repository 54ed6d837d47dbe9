/*
 * Exercises the move-event system. Helpers build fighters as MoveSequencer objects, child bones
 * and particle prefabs, and Bake runs each event through its save and load hooks. Each test plays
 * the baked move, steps frames with StandInEngine, and checks where spawned objects sit, how they
 * turn and when they stop. PrefabMoveEvent.GetPosition and GetRotation are also called directly to
 * pin down each Space and the coordinate constraints. StandInEngine.Reset runs both in the
 * constructor and in Dispose, so it brackets every test.
 */
using System;
using EB.Rendering;
using SOLTALIX.MoveEditor;
using UnityEngine;
using Xunit;
using Space = SOLTALIX.MoveEditor.Space;

namespace Game.Tests
{
    public class MoveEventTests : IDisposable
    {
        /// <summary>
        /// Receives the message that SendMessageMoveEvent sends; OnTaunt is private and nothing
        /// here calls it directly, so Taunts counts how often the message arrived by name.
        /// </summary>
        public class Taunter : MonoBehaviour
        {
            public int Taunts;

            void OnTaunt()
            {
                Taunts++;
            }
        }

        public MoveEventTests()
        {
            StandInEngine.Reset();
        }

        public void Dispose()
        {
            StandInEngine.Reset();
        }

        internal static void Near(Vector3 expected, Vector3 actual)
        {
            // Compares the length of the difference, so a vector passes when it lies within 0.001
            // of the expected point rather than needing exact equality.
            Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
        }

        /// <summary>Rotations compare by where they turn forward and up.</summary>
        static void Turned(Vector3 expectedAngles, Quaternion actual)
        {
            // Comparing the turned axes lets (10, 330, 0) match (10, -30, 0), and lets a
            // quaternion match its negation, since each pair turns both axes the same way.
            var expected = Quaternion.Euler(expectedAngles);
            Near(expected * Vector3.forward, actual * Vector3.forward);
            Near(expected * Vector3.up, actual * Vector3.up);
        }

        internal static GameObject Child(GameObject parent, string name, Vector3 localPosition)
        {
            var child = new GameObject(name);
            // worldPositionStays false keeps the child at its parent's origin, so the local
            // position set next is measured in the parent's frame.
            child.transform.SetParent(parent.transform, false);
            child.transform.localPosition = localPosition;
            return child;
        }

        static MoveSequencer Fighter(string name, Vector3 position, float yaw)
        {
            var fighter = new GameObject(name);
            fighter.transform.position = position;
            // Only yaw is set: 90 faces +x with right along -z, and -90 faces -x with right along
            // +z, which the expected positions in the tests rely on.
            fighter.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
            return fighter.AddComponent<MoveSequencer>();
        }

        /// <summary>The move as the editor saves it and the game loads it.</summary>
        static Move Bake(params MoveEvent[] events)
        {
            var move = new Move();
            move.Events.AddRange(events);
            // Each event gets OnPreSerialize with its owning move and then OnPostDeserialize, the
            // same order a save followed by a load gives.
            foreach (var e in events)
            {
                e.OnPreSerialize(move);
                e.OnPostDeserialize();
            }
            return move;
        }

        static GameObject SparkPrefab()
        {
            // Named Spark so its instances are named Spark(Clone), the name the tests look up with
            // GameObject.Find.
            var spark = new GameObject("Spark");
            spark.AddComponent<EBRBParticleSpawner>();
            return spark;
        }

        [Fact]
        public void PlacementFollowsEachSpaceAndItsConstraints()
        {
            // The root faces +x (right is -z); the reference sits 2 above it.
            var root = Fighter("Root", new Vector3(10f, 0f, 0f), 90f).transform;
            var reference = Child(root.gameObject, "Chest", new Vector3(0f, 2f, 0f)).transform;
            var camera = new GameObject("Camera", typeof(Camera));
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(10f, 2f, -10f);
            // A default CoordinateConstraints leaves results as they are, as the unclamped World
            // case below shows.
            var none = new CoordinateConstraints();
            var offset = new Vector3(1f, 2f, 3f);

            // Positions are measured from the reference at (10,2,0), not from the root: Local with
            // (1,0,0) moves one unit along the reference's right, -z, giving (10,2,-1).
            Func<Space, Vector3, bool, Vector3> position = (space, o, flipped) => PrefabMoveEvent.GetPosition(new TransformOffset { Space = space, Offset = o }, root, reference, flipped, none, false);
            Near(new Vector3(10f, 2f, -1f), position(Space.Local, Vector3.right, false));
            // Flipped: (-1,2,3) along the root's right, up and forward.
            Near(new Vector3(13f, 4f, 1f), position(Space.Root, offset, true));
            // World adds the offset unturned: (10,2,0) + (1,2,3) = (11,4,3).
            Near(new Vector3(11f, 4f, 3f), position(Space.World, offset, false));
            // The camera looks along +z at the reference: x is (1,0,0), y up, z forward.
            Near(new Vector3(9f, 4f, 3f), position(Space.Camera, offset, true));

            // Max caps x at 10.5 and Set forces y to 0, while z has no method and keeps 3.
            var clamp = new CoordinateConstraints { MethodX = ConstraintMethod.Max, MethodY = ConstraintMethod.Set, Value = new Vector3(10.5f, 0f, 0f) };
            Near(new Vector3(10.5f, 0f, 3f), PrefabMoveEvent.GetPosition(new TransformOffset { Space = Space.World, Offset = offset }, root, reference, false, clamp, false));
            // With the final argument true the same clamp is not applied, and the point stays at
            // (11,4,3).
            Near(new Vector3(11f, 4f, 3f), PrefabMoveEvent.GetPosition(new TransformOffset { Space = Space.World, Offset = offset }, root, reference, false, clamp, true));

            Func<Space, Vector3, bool, CoordinateConstraints, Quaternion> rotation = (space, o, flipped, c) => PrefabMoveEvent.GetRotation(new TransformOffset { Space = space, Offset = o }, root, reference, flipped, c, false);
            // Local adds the offset yaw to the reference's yaw of 90, giving 180; Root gives 90 +
            // 30 = 120; World takes 45 as it is.
            Turned(new Vector3(0f, 180f, 0f), rotation(Space.Local, new Vector3(0f, 90f, 0f), false, none));
            Turned(new Vector3(0f, 120f, 0f), rotation(Space.Root, new Vector3(0f, 30f, 0f), false, none));
            Turned(new Vector3(0f, 45f, 0f), rotation(Space.World, new Vector3(0f, 45f, 0f), false, none));
            // Flipped camera space mirrors yaw and roll: (10, -30, 0).
            Turned(new Vector3(10f, 330f, 0f), rotation(Space.Camera, new Vector3(10f, 30f, 0f), true, none));
            // Set replaces the pitch of the result with 20, while the 180 yaw from the Local
            // offset stays.
            var pitch = new CoordinateConstraints { MethodX = ConstraintMethod.Set, Value = new Vector3(20f, 0f, 0f) };
            Turned(new Vector3(20f, 180f, 0f), rotation(Space.Local, new Vector3(0f, 90f, 0f), false, pitch));
        }

        [Fact]
        public void RotationConstraintsReadASlightlyNegativeAngleAsNegative()
        {
            var root = Fighter("Root", Vector3.zero, 0f).transform;
            // Read as 350, an angle of -10 would be capped to 30; the expected -10 shows that the
            // constraint treats it as a signed angle already under the cap.
            var pitchAtMost30 = new CoordinateConstraints { MethodX = ConstraintMethod.Max, Value = new Vector3(30f, 0f, 0f) };
            Turned(new Vector3(-10f, 0f, 0f), PrefabMoveEvent.GetRotation(new TransformOffset { Space = Space.World, Offset = new Vector3(-10f, 0f, 0f) }, root, root, false, pitchAtMost30, false));
        }

        [Fact]
        public void SpawnedPrefabFollowsTheOpponentAndIsDestroyedAtStop()
        {
            var self = Fighter("Self", Vector3.zero, 0f);
            var opponent = Fighter("Opponent", new Vector3(5f, 0f, 0f), 0f);
            self.Opponent = opponent;
            Child(self.gameObject, "Chest", new Vector3(0f, 1.5f, 0f));
            var hand = Child(opponent.gameObject, "Hand", new Vector3(0f, 1f, 0f));
            var burst = new RBParticleMoveEvent
            {
                Prefab = SparkPrefab(),
                ReferencePoint = new ReferencePoint { Type = ReferenceType.Custom, Reference = "Chest" },
                PositionOffset = new TransformOffset { Space = Space.Local, Offset = new Vector3(0f, 0f, 1f) },
                RotationOffset = new TransformOffset { Space = Space.World, Offset = new Vector3(0f, 90f, 0f) },
                AttachTo = MoveEventTarget.Opponent,
                AttachReference = new ReferencePoint { Type = ReferenceType.Custom, Reference = "Hand" },
                DurationInFrames = 3f,
            };

            // Played in Editor mode with a plain prefab, so the spark is instantiated rather than
            // taken from a pool.
            self.Play(Bake(burst), SequencerMode.Editor);

            var spark = GameObject.Find("Spark(Clone)");
            // The spark has no parent; it follows the hand even though it is not in the hand's
            // transform hierarchy.
            Assert.Null(spark.transform.parent);
            // Placed at the self's Chest (0,1.5,0) plus one unit along the chest's forward, +z,
            // and turned to the World yaw of 90; the opponent's hand plays no part until it moves.
            Near(new Vector3(0f, 1.5f, 1f), spark.transform.position);
            Turned(new Vector3(0f, 90f, 0f), spark.transform.rotation);
            var spawner = spark.GetComponent<EBRBParticleSpawner>();
            Assert.True(spawner.IsPlaying);

            // The hand moves to (6,1,0) and turns to +x; the spark keeps its offset (-5,0.5,1) to it.
            opponent.transform.position = new Vector3(6f, 0f, 0f);
            opponent.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            StandInEngine.RunFrame();
            Near(new Vector3(6f, 1f, 0f), hand.transform.position);
            // The offset (-5,0.5,1) is turned by the hand's new yaw of 90: -5 along right (-z)
            // gives +5 z and 1 along forward (+x) gives +1 x, so (6,1,0) + (1,0.5,5) = (7,1.5,5),
            // and the spark's yaw grows by the same 90 to 180.
            Near(new Vector3(7f, 1.5f, 5f), spark.transform.position);
            Turned(new Vector3(0f, 180f, 0f), spark.transform.rotation);

            // The three frames in all reach DurationInFrames, so the spawner stops and the spark
            // is destroyed; spark == null uses Unity's overloaded equality, which reports a
            // destroyed object as null.
            StandInEngine.RunFrames(2);
            Assert.False(spawner.IsPlaying);
            Assert.True(spark == null);
        }

        [Fact]
        public void FlippedBurstFromThePoolIsMirroredAndRecycled()
        {
            var pools = new GameObject("Pools").AddComponent<ObjectPoolManager>();
            pools.Prefabs.Add(SparkPrefab());
            // Facing -x, so right is +z.
            var self = Fighter("Self", Vector3.zero, -90f);
            // Flipped mirrors the offsets across the fighter's right axis, as the expected
            // position and yaw below show.
            self.Flipped = true;
            var burst = new RBParticleMoveEvent
            {
                Prefab = pools.Prefabs[0],
                ReferencePoint = new ReferencePoint { Type = ReferenceType.Root },
                PositionOffset = new TransformOffset { Space = Space.Root, Offset = new Vector3(1f, 0f, 0f) },
                RotationOffset = new TransformOffset { Space = Space.Root, Offset = new Vector3(0f, 30f, 0f) },
                DurationInFrames = 2f,
            };
            var move = Bake(burst);

            self.Play(move, SequencerMode.Runtime);

            var spark = GameObject.Find("Spark(Clone)");
            // x flipped to -1 along right; yaw -90+30 mirrored across the fighter's right to -120.
            Near(new Vector3(0f, 0f, -1f), spark.transform.position);
            Turned(new Vector3(0f, 240f, 0f), spark.transform.rotation);
            Assert.True(spark.GetComponent<EBRBParticleSpawner>().IsPlaying);

            // At the end of two frames the pooled spark is deactivated rather than destroyed, so
            // the held reference can still be checked.
            StandInEngine.RunFrames(2);
            Assert.False(spark.activeSelf);
            Assert.False(spark.GetComponent<EBRBParticleSpawner>().IsPlaying);

            self.Play(move, SequencerMode.Runtime);
            // Playing the move again hands out the same inactive instance instead of making a new
            // one.
            Assert.Same(spark, GameObject.Find("Spark(Clone)"));
        }

        [Fact]
        public void FullPoolHandsTheOldestBurstsSparkToTheNextAndTheFirstLetsItBe()
        {
            var pools = new GameObject("Pools").AddComponent<ObjectPoolManager>();
            pools.Prefabs.Add(SparkPrefab());
            // A capacity of 1 leaves one spark for both bursts.
            pools.Capacity = 1;
            var self = Fighter("Self", Vector3.zero, 0f);
            Func<float, float, RBParticleMoveEvent> burst = (z, frames) => new RBParticleMoveEvent
            {
                Prefab = pools.Prefabs[0],
                ReferencePoint = new ReferencePoint { Type = ReferenceType.Root },
                PositionOffset = new TransformOffset { Space = Space.World, Offset = new Vector3(0f, 0f, z) },
                DurationInFrames = frames,
            };

            // Both bursts start together; the second, at z = 2 and lasting 10 frames, takes the
            // only spark from the first.
            self.Play(Bake(burst(1f, 5f), burst(2f, 10f)), SequencerMode.Runtime);

            var spark = GameObject.Find("Spark(Clone)");
            Near(new Vector3(0f, 0f, 2f), spark.transform.position);
            // At frame 5 the first burst ends, yet the spark it gave up stays active and keeps
            // playing.
            StandInEngine.RunFrames(5);
            Assert.True(spark.activeSelf);
            Assert.True(spark.GetComponent<EBRBParticleSpawner>().IsPlaying);
            // At frame 10 the second burst's own stop sends the spark back to the pool.
            StandInEngine.RunFrames(5);
            Assert.False(spark.activeSelf);
        }

        [Fact]
        public void BurstWithoutPrefabEmitsAtTheKnockbackOffset()
        {
            // With no Prefab set, the burst adds emitters to this EBRBParticleSimulation instead
            // of spawning an object.
            var simulation = new GameObject("Particles").AddComponent<EBRBParticleSimulation>();
            var self = Fighter("Self", Vector3.zero, 90f);
            self.gameObject.AddComponent<PlayerController>().KnockbackVector = new Vector3(-2f, 0f, 0f);
            var burst = new RBParticleMoveEvent
            {
                ReferencePoint = new ReferencePoint { Type = ReferenceType.Root },
                PositionOffset = new TransformOffset { Space = Space.Local, Offset = new Vector3(0f, 1f, 0f) },
                RotationOffset = new TransformOffset { Space = Space.Local },
                OffsetMethod = RBParticleMoveEvent.OffsetType.Knockback,
                OffsetScalar = 0.5f,
                System = 3,
                NumEmitters = 2,
                DelayedTrajectoryVector = new Vector3(0f, 0f, 1f),
            };

            self.Play(Bake(burst), SequencerMode.Runtime);

            // NumEmitters 2 gives two emitters; the second one is checked and carries System 3.
            Assert.Equal(2, simulation.Emitters.Count);
            var emitter = simulation.Emitters[1];
            Assert.Equal(3, emitter.System);
            // The knockback offset is the knockback vector times OffsetScalar, (-2,0,0) * 0.5 =
            // (-1,0,0), added to the Local (0,1,0) from the root at the origin, giving (-1,1,0).
            Near(new Vector3(-1f, 1f, 0f), emitter.Position);
            Near(new Vector3(10f, 0f, 0f), emitter.Velocity);
            // DelayedTrajectoryVector (0,0,1) is turned by the fighter's yaw of 90 into (1,0,0).
            Near(new Vector3(1f, 0f, 0f), emitter.DelayedTrajectory);
            Assert.Equal(45f, emitter.Angle);
        }

        [Fact]
        public void TimedTogglesTurnBackAtStopAndUntimedOnesStay()
        {
            var self = Fighter("Self", Vector3.zero, 0f);
            var props = self.gameObject.AddComponent<PropsController>();
            var sword = Child(self.gameObject, "Sword", Vector3.zero);
            var shield = Child(self.gameObject, "Shield", Vector3.zero);
            shield.SetActive(false);
            props.Props.Add(new PropsController.Prop { Name = "Sword", Object = sword });
            props.Props.Add(new PropsController.Prop { Name = "Shield", Object = shield });
            var animator = self.gameObject.AddComponent<Animator>();
            int blocking = Animator.StringToHash("isBlocking");

            // The Sword toggle and the animator bool last two frames; the Shield toggle has no
            // duration.
            self.Play(Bake(
                new PropMoveEvent { PropName = "Sword", Enable = false, DurationInFrames = 2f },
                new PropMoveEvent { PropName = "Shield", Enable = true },
                new SetAnimatorBoolMoveEvent { Name = "isBlocking", Enable = true, DurationInFrames = 2f }), SequencerMode.Runtime);

            Assert.False(sword.activeSelf);
            Assert.True(shield.activeSelf);
            Assert.True(animator.GetBool(blocking));

            // After one frame the sword is still off; after the second the timed events stop and
            // restore the sword and the bool, while the untimed Shield stays on.
            StandInEngine.RunFrame();
            Assert.False(sword.activeSelf);
            StandInEngine.RunFrame();
            Assert.True(sword.activeSelf);
            Assert.True(shield.activeSelf);
            Assert.False(animator.GetBool(blocking));
        }

        [Fact]
        public void StartResetsAndScalesPropsAndSendsTheMessage()
        {
            var self = Fighter("Self", Vector3.zero, 0f);
            var taunter = self.gameObject.AddComponent<Taunter>();
            var props = self.gameObject.AddComponent<PropsController>();
            var sword = Child(self.gameObject, "Sword", Vector3.zero);
            var shield = Child(self.gameObject, "Shield", Vector3.zero);
            sword.SetActive(false);
            // ShownOn decides what ResetPropsMoveEvent does for a flag: the Gameplay sword is
            // turned on and the Frontend shield is turned off.
            props.Props.Add(new PropsController.Prop { Name = "Sword", Object = sword, ShownOn = PropInitFlags.Gameplay, Scale = new Vector3(0.5f, 0.5f, 0.5f) });
            props.Props.Add(new PropsController.Prop { Name = "Shield", Object = shield, ShownOn = PropInitFlags.Frontend });

            self.Play(Bake(
                new ResetPropsMoveEvent { Flag = PropInitFlags.Gameplay },
                new PropScaleMoveEvent { PropName = "Sword", ScaleFactor = 3f },
                new SendMessageMoveEvent { Message = "OnTaunt" }), SequencerMode.Runtime);

            Assert.True(sword.activeSelf);
            Assert.False(shield.activeSelf);
            // ScaleFactor multiplies the prop's configured Scale rather than its current
            // localScale of 1: 0.5 * 3 = 1.5.
            Near(new Vector3(1.5f, 1.5f, 1.5f), sword.transform.localScale);
            // The message reaches Taunter exactly once, through the private OnTaunt.
            Assert.Equal(1, taunter.Taunts);
        }
    }
}
