// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour): the script messages Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy, called as the engine calls them,
// and coroutines. Not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

        internal virtual void Activate() { }

        internal virtual void Deactivate() { }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Destroying a Transform takes its whole object down here; Unity refuses to destroy a
            // Transform and logs an error instead.
            if (this is Transform && !gameObject.destroyed) { gameObject.DestroyNow(); return; }
            Deactivate();
            OnDestroyed();
            destroyed = true;
            if (!gameObject.destroyed) gameObject.components.Remove(this);
        }

        internal virtual void OnDestroyed() { }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (value == _enabled) return;
                _enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy)
                {
                    if (value) Activate(); else Deactivate();
                }
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { found = m; break; }
                }
                if (found != null) break;
            }
            s_methods[key] = found;
            return found;
        }

        /// <summary>Calls a script message by name; an IEnumerator result runs as a coroutine.</summary>
        internal bool CallMessage(string name, object arg = null)
        {
            var m = FindMethod(GetType(), name);
            if (m == null) return false;
            var args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            object result;
            try
            {
                result = m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                // The script's own exception is rethrown with its stack and reaches whoever called
                // the message; Unity logs an exception thrown by a script message and goes on with
                // the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (result is IEnumerator routine) StartCoroutine(routine);
            return true;
        }

        internal override void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                CallMessage("Awake");
                if (destroyed || !gameObject.activeInHierarchy) return;
            }
            if (enabled && !onEnabled)
            {
                onEnabled = true;
                CallMessage("OnEnable");
            }
        }

        internal override void Deactivate()
        {
            if (onEnabled)
            {
                onEnabled = false;
                CallMessage("OnDisable");
            }
            if (!gameObject.activeInHierarchy || destroyed) StopAllCoroutines();
        }

        internal override void OnDestroyed()
        {
            StopAllCoroutines();
            if (awoken) CallMessage("OnDestroy");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (var co in coroutines.ToArray()) co.done = true;
            coroutines.Clear();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine: a stack of iterators, so a yielded IEnumerator runs nested.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour _owner;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        float _resumeAt = -1f;
        Coroutine _waitFor;
        internal bool done;
        internal int lastFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal bool Ready { get { return !done && (_waitFor == null || _waitFor.done) && Time.time >= _resumeAt; } }

        internal void Step()
        {
            lastFrame = Time.frameCount;
            _waitFor = null;
            _resumeAt = -1f;
            while (!done && _stack.Count > 0)
            {
                var top = _stack.Peek();
                if (!top.MoveNext())
                {
                    _stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested) { _stack.Push(nested); continue; }
                if (current is WaitForSeconds wait) _resumeAt = Time.time + wait.seconds;
                else if (current is Coroutine other && !other.done) _waitFor = other;
                return;
            }
            done = true;
            _owner.coroutines.Remove(this);
        }
    }
}
