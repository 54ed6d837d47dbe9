/*
 * Gives Unix time in seconds as an int, used for offer and growth timestamps, plus Unity's frame
 * count.
 */
namespace EB
{
    public static class Time
    {
        /// <summary>
        /// Seconds since 1970 (UTC).
        /// </summary>
        public static int Now
        {
            get { return (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        public static int frameCount
        {
            get { return UnityEngine.Time.frameCount; }
        }
    }
}
