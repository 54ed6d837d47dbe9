// The engine stand-in's own class, not a Unity API: it holds the scene, runs frames in the
// engine's order (Start, Update, coroutines, LateUpdate, then the frame's destroys), sets the time
// and delivers a touch to an object. The host and the tests drive the game through it; nothing in
// src/ calls it.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class StandInEngine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        /// <summary>The objects at the top of the scene.</summary>
        public static IList<GameObject> SceneRoots { get { return roots.AsReadOnly(); } }

        public static void RunFrame(float deltaTime = 1f / 30f)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            var behaviours = ActiveBehaviours();
            foreach (var b in behaviours)
            {
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    b.CallMessage("Start");
                }
            }
            foreach (var b in behaviours)
                if (b.started && b.isActiveAndEnabled && !b.destroyed) b.CallMessage("Update");
            foreach (var b in behaviours)
            {
                foreach (var co in b.coroutines.ToArray())
                    if (co.lastFrame != Time.frameCount && co.Ready && b.gameObject.activeInHierarchy) co.Step();
            }
            foreach (var b in behaviours)
                if (b.started && b.isActiveAndEnabled && !b.destroyed) b.CallMessage("LateUpdate");

            var doomed = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (var o in doomed) Object.DestroyImmediate(o);
        }

        public static void RunFrames(int count, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < count; i++) RunFrame(deltaTime);
        }

        /// <summary>Runs frames until the given seconds of game time have passed.</summary>
        public static void RunFor(float seconds, float deltaTime = 1f / 30f)
        {
            float end = Time.time + seconds;
            while (Time.time < end) RunFrame(deltaTime);
        }

        public static void SetTime(float time) { Time.time = time; }

        public static void SetScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }

        /// <summary>Raised for each touch, in place of the raycast that finds the touched object.</summary>
        public static event System.Action<GameObject> Touched;

        /// <summary>A player's tap on the object; the UI's input (NGUI's UICamera) takes it from there.</summary>
        public static bool Touch(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return false;
            if (Touched != null) Touched(target);
            return true;
        }

        /// <summary>Destroys the whole scene and sets the clock back to zero.</summary>
        public static void Reset()
        {
            foreach (var root in roots.ToArray()) Object.DestroyImmediate(root);
            roots.Clear();
            pendingDestroy.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            SetScreenSize(1280, 720);
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var root in roots.ToArray()) Collect(root, list);
            return list;
        }

        static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components)
                if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
            foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, list);
        }
    }
}
