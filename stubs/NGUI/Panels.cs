// Stand-in for the NGUI containers (UIPanel, UIGrid, UIScrollView, UICenterOnChild, UIAnchor): panel
// alpha, clipping rectangle and grid layout with real arithmetic. Not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;

    public int depth;
    public bool widgetsAreStatic;
    public bool singleFrameUpdate;
    public Vector2 clipOffset = Vector2.zero;

    /// <summary>The clipping rectangle: centre and size.</summary>
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 0f, 0f);

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    public float height { get { return baseClipRegion.w; } }

    public float width { get { return baseClipRegion.z; } }

    // The screen print reads each widget as it is, so a refresh has nothing to rebuild.
    public void Refresh() { }

    public void SetRect(float x, float y, float width, float height)
    {
        baseClipRegion = new Vector4(x, y, width, height);
    }

    /// <summary>Whether the point lies inside the clipping rectangle (an unclipped panel shows all).</summary>
    public bool IsVisible(Vector3 worldPosition)
    {
        if (baseClipRegion.z <= 0f || baseClipRegion.w <= 0f) return true;
        var p = transform.InverseTransformPoint(worldPosition) - clipCenter;
        return Mathf.Abs(p.x) <= baseClipRegion.z * 0.5f && Mathf.Abs(p.y) <= baseClipRegion.w * 0.5f;
    }

    /// <summary>The middle of what the panel shows, in its own space.</summary>
    public Vector3 clipCenter { get { return new Vector3(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, 0f); } }
}

/// <summary>Lays its active children out in rows (or columns) of cells, in sibling order.</summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;
    public bool hideInactive = true;

    public void Reposition()
    {
        int x = 0, y = 0;
        foreach (Transform child in transform)
        {
            if (hideInactive && !child.gameObject.activeSelf) continue;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, 0f)
                : new Vector3(cellWidth * y, -cellHeight * x, 0f);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragStarted;
    public OnDragNotification onStoppedMoving;

    public bool isDragging { get; private set; }

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    /// <summary>Scrolls back to the start: the view and its clipping return to the origin.</summary>
    public void ResetPosition()
    {
        transform.localPosition = Vector3.zero;
        var p = panel;
        if (p != null) p.clipOffset = Vector2.zero;
    }
}

/// <summary>Scrolls its panel so that the chosen child sits in the middle of what the panel shows.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public void CenterOn(Transform target)
    {
        var panel = GetComponentInParent<UIPanel>();
        if (target == null || panel == null) return;
        var offset = panel.transform.InverseTransformPoint(target.position) - panel.clipCenter;
        panel.transform.localPosition = panel.transform.localPosition - new Vector3(offset.x, offset.y, 0f);
        panel.clipOffset = panel.clipOffset + new Vector2(offset.x, offset.y);
    }
}

/// <summary>Keeps its object at a side of the screen; with one fixed screen it has nothing to move.</summary>
public class UIAnchor : MonoBehaviour
{
}
