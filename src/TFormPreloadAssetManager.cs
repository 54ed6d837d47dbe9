using System.Collections.Generic;

/// <summary>
/// Loads assets ahead of the screens that need them and holds them, so that those screens find
/// them loaded. Missing art loads as nothing.
/// </summary>
public class TFormPreloadAssetManager
{
    private static TFormPreloadAssetManager s_instance;

    private readonly Dictionary<string, UnityEngine.Object> _assets = new Dictionary<string, UnityEngine.Object>();

    public static TFormPreloadAssetManager Instance
    {
        get { return s_instance ?? (s_instance = new TFormPreloadAssetManager()); }
    }

    public void AddPreloadAsset(string path, TFormAssetManager.eASSET_TYPE type)
    {
        if (!_assets.ContainsKey(path))
        {
            _assets[path] = UnityEngine.Resources.Load(path, typeof(UnityEngine.Object));
        }
    }
}
