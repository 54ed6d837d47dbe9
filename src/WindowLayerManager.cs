/// <summary>
/// Finds the game's window layers by name.
/// </summary>
public class WindowLayerManager
{
    public static readonly WindowLayerManager Instance = new WindowLayerManager();

    /// <summary>
    /// Only these five layers can be found by name; any other layer gives null.
    /// </summary>
    private readonly WindowManager.WindowLayer[] _layers =
    {
        FuseWindowLayer.Overlay, RobotsWindowLayer.Screen, RobotsWindowLayer.Popup, FuseWindowLayer.Popup, FuseWindowLayer.Loading
    };

    public WindowManager.WindowLayer GetByName(string name)
    {
        // Array.Find returns the first layer whose name matches exactly, or null.
        return System.Array.Find(_layers, layer => layer.name == name);
    }
}
