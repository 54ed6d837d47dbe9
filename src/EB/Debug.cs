namespace EB
{
    /// <summary>
    /// The game's log: messages with format arguments, handed to the engine's log.
    /// </summary>
    public static class Debug
    {
        public static void Log(string format, params object[] args)
        {
            UnityEngine.Debug.Log(Format(format, args));
        }

        public static void LogWarning(string format, params object[] args)
        {
            UnityEngine.Debug.LogWarning(Format(format, args));
        }

        public static void LogError(string format, params object[] args)
        {
            UnityEngine.Debug.LogError(Format(format, args));
        }

        // A message without arguments is written as it is, braces and all.
        static string Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }
    }
}
