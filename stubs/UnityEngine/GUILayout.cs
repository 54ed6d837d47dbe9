// Stand-in for Unity's IMGUI (immediate-mode GUI); there is no screen to draw labels on, so they
// are dropped.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static void Label(string text)
        {
        }
    }
}
