// Stand-in for the Unity engine's Screen: the size of the screen in pixels, 1280 x 720 unless the
// host or a test sets another through StandInEngine.SetScreenSize. Not the engine's code.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1280;

        public static int height { get; internal set; } = 720;
    }
}
