// A plain stand-in for the renderer's shared rigid-body particle simulation: it keeps the
// emitters it is given and, at each update, moves them on from where they were spawned by their
// velocity; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace EB.Rendering
{
    public class EBRBParticleSimulation : MonoBehaviour
    {
        public class Emitter
        {
            public int System;
            public float SpawnTime;
            public Vector3 Origin;
            public Vector3 Position;
            public Vector3 Velocity;
            public float Angle;
            public Vector3 DelayedTrajectory;
        }

        public static EBRBParticleSimulation Instance { get; private set; }

        public static bool IsInitialized
        {
            get { return Instance != null; }
        }

        public readonly List<Emitter> Emitters = new List<Emitter>();

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// Adds count emitters of the system at the position.
        /// </summary>
        public void Spawn(int system, Vector3 position, Vector3 velocity, float angle, Vector3 delayedTrajectory, int count)
        {
            for (int i = 0; i < count; ++i)
            {
                Emitter emitter = new Emitter();
                emitter.System = system;
                emitter.SpawnTime = UnityEngine.Time.time;
                emitter.Origin = position;
                emitter.Position = position;
                emitter.Velocity = velocity;
                emitter.Angle = angle;
                emitter.DelayedTrajectory = delayedTrajectory;
                Emitters.Add(emitter);
            }
        }

        public void UpdateSimulation()
        {
            foreach (Emitter emitter in Emitters)
            {
                emitter.Position = emitter.Origin + emitter.Velocity * (UnityEngine.Time.time - emitter.SpawnTime);
            }
        }
    }
}
