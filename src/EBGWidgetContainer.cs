using UnityEngine;

/// <summary>
/// A widget that stacks its active child widgets top to bottom and is as tall as they are
/// together. It lays them out again when enabled and on a full update: at once, or at the end of
/// the frame.
/// </summary>
public class EBGWidgetContainer : UIWidget
{
    private bool _dirty;

    void OnEnable()
    {
        ForceFullUpdate(true);
    }

    public void ForceFullUpdate(bool immediate = false)
    {
        _dirty = true;
        if (immediate)
        {
            LateUpdate();
        }
    }

    void LateUpdate()
    {
        if (!_dirty)
        {
            return;
        }
        _dirty = false;
        int top = 0;
        foreach (Transform child in transform)
        {
            var widget = child.GetComponent<UIWidget>();
            if (widget != null && child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(child.localPosition.x, -top, child.localPosition.z);
                top += widget.height;
            }
        }
        height = top;
    }
}
