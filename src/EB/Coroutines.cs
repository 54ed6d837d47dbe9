using System.Collections;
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
            return Instance.StartCoroutine(routine);
        }

        public static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            return owner.StartCoroutine(routine);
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
