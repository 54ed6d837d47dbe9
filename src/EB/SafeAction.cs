namespace EB
{
    /// <summary>
    /// Wraps a callback so that it does nothing once its owner object has been destroyed: a late
    /// server answer or timer never reaches a window that is gone.
    /// </summary>
    public static class SafeAction
    {
        public static Action Wrap(UnityEngine.Object owner, Action action)
        {
            return () =>
            {
                if (owner != null && action != null)
                {
                    action();
                }
            };
        }

        public static Action<T> Wrap<T>(UnityEngine.Object owner, Action<T> action)
        {
            return (a) =>
            {
                if (owner != null && action != null)
                {
                    action(a);
                }
            };
        }

        public static Action<T1, T2> Wrap<T1, T2>(UnityEngine.Object owner, Action<T1, T2> action)
        {
            return (a, b) =>
            {
                if (owner != null && action != null)
                {
                    action(a, b);
                }
            };
        }

        public static Action<T1, T2, T3> Wrap<T1, T2, T3>(UnityEngine.Object owner, Action<T1, T2, T3> action)
        {
            return (a, b, c) =>
            {
                if (owner != null && action != null)
                {
                    action(a, b, c);
                }
            };
        }

        /// <summary>
        /// Once the owner is gone the function answers the default value.
        /// </summary>
        public static Function<TResult, T> WrapFunction<TResult, T>(UnityEngine.Object owner, Function<TResult, T> function, TResult defaultValue)
        {
            return (a) => owner != null && function != null ? function(a) : defaultValue;
        }
    }
}
