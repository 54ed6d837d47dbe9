// Stand-in for the Unity engine (UnityEngine.LayerMask): the engine's built-in layer names. Not
// the engine's code.
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>The layer's number, or -1 for a name no layer has.</summary>
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(s_layers, layerName);
        }
    }
}
