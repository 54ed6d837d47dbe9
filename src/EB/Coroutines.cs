using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace EB
{
    /// <summary>
    /// Runs coroutines for code that is not a MonoBehaviour, on one hidden object that lives for
    /// the whole game.
    /// </summary>
    public static class Coroutines
    {
        private class Runner : MonoBehaviour
        {
        }

        private static Runner _runner;

        // The behaviour each coroutine runs on, so that Stop can reach it.
        private static readonly ConditionalWeakTable<Coroutine, MonoBehaviour> _owners = new ConditionalWeakTable<Coroutine, MonoBehaviour>();

        private static Runner Instance
        {
            get
            {
                if (_runner == null)
                {
                    _runner = new GameObject("EB.Coroutines").AddComponent<Runner>();
                }
                return _runner;
            }
        }

        public static Coroutine Run(IEnumerator routine)
        {
            return Run(Instance, routine);
        }

        public static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = owner.StartCoroutine(routine);
            if (coroutine != null)
            {
                _owners.AddOrUpdate(coroutine, owner);
            }
            return coroutine;
        }

        public static void Stop(Coroutine coroutine)
        {
            MonoBehaviour owner;
            if (coroutine != null && _owners.TryGetValue(coroutine, out owner) && owner != null)
            {
                owner.StopCoroutine(coroutine);
            }
        }

        /// <summary>
        /// Calls the action on the next frame.
        /// </summary>
        public static Coroutine NextFrame(Action action)
        {
            return Run(WaitThen(null, action));
        }

        /// <summary>
        /// Calls the action once the milliseconds have passed.
        /// </summary>
        public static Coroutine SetTimeout(Action action, int milliseconds)
        {
            return Run(WaitThen(new WaitForSeconds(milliseconds / 1000f), action));
        }

        private static IEnumerator WaitThen(object wait, Action action)
        {
            yield return wait;
            if (action != null)
            {
                action();
            }
        }
    }
}
