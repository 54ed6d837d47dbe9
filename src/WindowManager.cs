using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens windows from their prefabs (UI/Windows/&lt;name&gt;) on layers of the UI root, keeps one
/// stack of open windows a layer and tells who listens when a stack changes.
/// </summary>
public class WindowManager : MonoBehaviour
{
    public const string WindowPrefabFolder = "UI/Windows/";

    public class WindowLayer
    {
        public WindowLayer(string name, int depth)
        {
            this.name = name;
            this.depth = depth;
        }

        public string name { get; private set; }

        public int depth { get; private set; }
    }

    public class WindowInitInfo
    {
        public object data;
        public string sourceName;
    }

    public class WindowInfo
    {
        public string name;
        public WindowLayer layer;
        public WindowInitInfo initData;
        public Window window;
        public GameObject screenObject;
        public EB.Action<WindowInfo> onClosed;
    }

    public static WindowManager Instance { get; private set; }

    /// <summary>
    /// Raised with the layer whose stack of windows changed.
    /// </summary>
    public event EB.Action<WindowLayer> StackChangeNotification;

    private readonly Dictionary<WindowLayer, List<WindowInfo>> _stacks = new Dictionary<WindowLayer, List<WindowInfo>>();

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public GameObject GetUiRoot()
    {
        return gameObject;
    }

    public void Open(WindowLayer layer, string name)
    {
        Open(layer, name, null, null, false, false);
    }

    public void Open(WindowLayer layer, string name, WindowInitInfo initInfo)
    {
        Open(layer, name, initInfo, null, false, false);
    }

    /// <summary>
    /// onClosed gets the window's info once it has closed. The two flags (close the layer's other
    /// windows first, open without the intro) are taken for the callers' form: every caller passes
    /// false for both.
    /// </summary>
    public void Open(WindowLayer layer, string name, WindowInitInfo initInfo, EB.Action<WindowInfo> onClosed, bool closeOthers, bool skipIntro)
    {
        GameObject prefab = Resources.Load<GameObject>(WindowPrefabFolder + name);
        if (prefab == null)
        {
            EB.Debug.LogError("WindowManager > no window prefab named {0}", name);
            return;
        }
        GameObject screenObject = NGUITools.AddChild(GetLayerObject(layer), prefab);
        screenObject.name = name;
        Window window = screenObject.GetComponent<Window>();
        WindowInfo info = new WindowInfo()
        {
            name = name,
            layer = layer,
            initData = initInfo,
            window = window,
            screenObject = screenObject,
            onClosed = onClosed
        };
        GetStack(layer).Add(info);
        NotifyStackChange(layer);
        window.OpenWindow(this, info);
    }

    public WindowInfo Peek(WindowLayer layer)
    {
        List<WindowInfo> stack = GetStack(layer);
        return stack.Count > 0 ? stack[stack.Count - 1] : null;
    }

    public WindowInfo GetWindow(WindowLayer layer, string name)
    {
        return GetStack(layer).Find(info => info.name == name);
    }

    /// <summary>
    /// Closes every window of the layer, top first; cb runs once they have all closed.
    /// </summary>
    public void CloseAll(WindowLayer layer, EB.Action cb = null)
    {
        List<WindowInfo> stack = GetStack(layer);
        for (int i = stack.Count - 1; i >= 0; i--)
        {
            stack[i].window.CloseWindow();
        }
        EB.Coroutines.Run(WaitForClosed(layer, cb));
    }

    private System.Collections.IEnumerator WaitForClosed(WindowLayer layer, EB.Action cb)
    {
        while (GetStack(layer).Count > 0)
        {
            yield return null;
        }
        FuseUtil.SafeInvoke(cb);
    }

    /// <summary>
    /// Sends the message, with its data, to every open window.
    /// </summary>
    public void BroadcastToWindows(string message, object data)
    {
        foreach (List<WindowInfo> stack in _stacks.Values)
        {
            foreach (WindowInfo info in stack.ToArray())
            {
                info.screenObject.SendMessage(message, data, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Closes the top window of the highest layer that has one, the overlay (the top bar) aside;
    /// false when no such window is open.
    /// </summary>
    public bool HandleBackButton()
    {
        WindowInfo top = null;
        foreach (KeyValuePair<WindowLayer, List<WindowInfo>> pair in _stacks)
        {
            if (pair.Value.Count > 0 && pair.Key != FuseWindowLayer.Overlay && (top == null || pair.Key.depth > top.layer.depth))
            {
                top = pair.Value[pair.Value.Count - 1];
            }
        }
        if (top == null)
        {
            return false;
        }
        top.window.CloseWindow();
        return true;
    }

    public bool IsLoadingScreenOpen()
    {
        return GetStack(FuseWindowLayer.Loading).Count > 0;
    }

    public void OnWindowClosed(WindowInfo info)
    {
        GetStack(info.layer).Remove(info);
        NotifyStackChange(info.layer);
        FuseUtil.SafeInvoke(info.onClosed, info);
    }

    private void NotifyStackChange(WindowLayer layer)
    {
        FuseUtil.SafeInvoke(StackChangeNotification, layer);
    }

    private List<WindowInfo> GetStack(WindowLayer layer)
    {
        List<WindowInfo> stack;
        if (!_stacks.TryGetValue(layer, out stack))
        {
            stack = new List<WindowInfo>();
            _stacks[layer] = stack;
        }
        return stack;
    }

    /// <summary>
    /// One panel a layer under the UI root, ordered by the layer's depth.
    /// </summary>
    private GameObject GetLayerObject(WindowLayer layer)
    {
        Transform found = transform.Find(layer.name);
        if (found != null)
        {
            return found.gameObject;
        }
        GameObject layerObject = new GameObject(layer.name);
        layerObject.transform.SetParent(transform, false);
        layerObject.layer = gameObject.layer;
        layerObject.AddComponent<UIPanel>().depth = layer.depth;
        int index = 0;
        foreach (Transform child in transform)
        {
            UIPanel panel = child.GetComponent<UIPanel>();
            if (child != layerObject.transform && panel != null && panel.depth < layer.depth)
            {
                index++;
            }
        }
        layerObject.transform.SetSiblingIndex(index);
        return layerObject;
    }
}

public static class RobotsWindowLayer
{
    public static readonly WindowManager.WindowLayer Screen = new WindowManager.WindowLayer("RobotsScreen", 100);
    public static readonly WindowManager.WindowLayer Popup = new WindowManager.WindowLayer("RobotsPopup", 200);
}

public static class FuseWindowLayer
{
    /// <summary>
    /// Above the screens, under the popups.
    /// </summary>
    public static readonly WindowManager.WindowLayer Overlay = new WindowManager.WindowLayer("FuseOverlay", 150);
    public static readonly WindowManager.WindowLayer Popup = new WindowManager.WindowLayer("FusePopup", 300);
    public static readonly WindowManager.WindowLayer Loading = new WindowManager.WindowLayer("Loading", 1000);
}
