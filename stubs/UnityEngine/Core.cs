// Stand-in for the Unity engine (Mathf, Random, Time, Debug, Application): the plain services the
// game's scripts call. Not the engine's code.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float f) { return Math.Abs(f); }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        /// <summary>Rounds halves to even, as the engine does.</summary>
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
    }

    public static class Random
    {
        static System.Random s_random = new System.Random();

        /// <summary>A float in [0, 1], both ends included, as the engine gives.</summary>
        public static float value { get { return (float)(s_random.Next(0, 16777217) / 16777216.0); } }

        public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }

        public static void InitState(int seed) { s_random = new System.Random(seed); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum LogType { Error, Warning, Log }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }

        /// <summary>The engine's log goes to the standard error stream; the screen print goes to the standard output.</summary>
        static void Write(LogType type, object message)
        {
            Console.Error.WriteLine((type == LogType.Log ? "" : type + ": ") + message);
        }
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
    }
}

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The layers this camera draws, one bit a layer.</summary>
        public int cullingMask = -1;

        /// <summary>The first active and enabled camera tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in FindObjectsOfType<Camera>())
                    if (camera.isActiveAndEnabled && camera.tag == "MainCamera") return camera;
                return null;
            }
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }
}
