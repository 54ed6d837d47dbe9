using System.Collections;

namespace EB.Sparx
{
    /// <summary>
    /// Tells the server how fast the game runs on this device at a moment the game names (its
    /// "benchmark" call): the tag and the last frame's time in seconds.
    /// </summary>
    public class BenchmarkManager : SubSystem
    {
        public void PerformanceBenchmark(string tag)
        {
            Hashtable args = new Hashtable() { { "tag", tag }, { "frameTime", UnityEngine.Time.deltaTime } };
            Hub.Instance.Request("benchmark", args, (error, data) =>
            {
                if (error != null)
                {
                    EB.Debug.LogError("Benchmark > {0}", error);
                }
            });
        }
    }
}
