// Stand-in for the Unity engine (UnityEngine.Object): names, instance ids, cloning and the
// destroyed-object equality that the game's scripts rely on. Not the engine's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId = 1;
        readonly int _id = s_nextId++;
        string _name = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value ?? string.Empty; } }

        public int GetInstanceID() { return _id; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }

        public override int GetHashCode() { return _id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = (T)Clone(original, null);
            var t = clone is GameObject go ? go.transform : (clone as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return clone;
        }

        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return GameObject.CloneTree(go, parent);
            if (original is Component c)
            {
                var copy = GameObject.CloneTree(c.gameObject, parent);
                return copy.components[c.gameObject.components.IndexOf(c)];
            }
            // A shallow copy keeps the readonly _id, so the clone shares its original's instance
            // id and hash code, unlike Unity, which gives each clone a new id.
            return (Object)original.MemberwiseClone();
        }

        /// <summary>Every active object of the type in the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            // Only components are collected, so FindObjectsOfType<GameObject>() is empty here,
            // unlike Unity, which returns the active GameObjects.
            foreach (var root in StandInEngine.roots.ToArray())
                foreach (var c in root.GetComponentsInChildren<Component>(false))
                    if (c is T t) found.Add(t);
            return found.ToArray();
        }

        /// <summary>Destroys at the end of the current frame, as the engine does.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) StandInEngine.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj)) obj.DestroyNow();
        }

        internal virtual void DestroyNow() { destroyed = true; }
    }
}
