using UnityEngine;

/// <summary>
/// Null-safe layout and text helpers for NGUI widgets; each does nothing for a missing widget.
/// </summary>
public static class FuseUIUtil
{
    private const string Ellipsis = "\u2026";

    public static void SafeReposition(this AlignUIElements aligner)
    {
        if (aligner != null)
        {
            aligner.Reposition();
        }
    }

    /// <summary>
    /// The aligner lines up the objects under it as they are now.
    /// </summary>
    public static void SafeRefreshAlignedObjects(this AlignUIElements aligner)
    {
        SafeReposition(aligner);
    }

    /// <summary>
    /// Where the object is on the screen (the UI root's space), in whole pixels when rounded.
    /// </summary>
    public static Vector2 GetScreenPoint(Transform transform, bool round = false)
    {
        Vector2 point = transform.position;
        return round ? new Vector2(Mathf.RoundToInt(point.x), Mathf.RoundToInt(point.y)) : point;
    }

    /// <summary>
    /// Whether at least the given part (0 to 1) of the widget's area lies outside what its panel
    /// shows. The panel's clipping is measured in its own space, so the camera is not needed.
    /// </summary>
    public static bool IsPartiallyClipping(Camera camera, UIWidget widget, float part)
    {
        UIPanel panel = widget.GetComponentInParent<UIPanel>();
        if (panel == null || panel.width <= 0f || panel.height <= 0f || widget.width <= 0 || widget.height <= 0)
        {
            return false;
        }
        Vector3 centre = panel.transform.InverseTransformPoint(widget.transform.position) - panel.clipCenter;
        float shownX = Overlap(centre.x, widget.width, panel.width);
        float shownY = Overlap(centre.y, widget.height, panel.height);
        return 1f - shownX * shownY / (widget.width * widget.height) >= part;
    }

    // The length of a span of the given size, centred at the offset from the middle of the area,
    // that lies inside the area.
    private static float Overlap(float offset, float size, float area)
    {
        float low = Mathf.Max(offset - size * 0.5f, -area * 0.5f);
        float high = System.Math.Min(offset + size * 0.5f, area * 0.5f);
        return Mathf.Max(0f, high - low);
    }

    /// <summary>
    /// The container measures its widgets again, at once or at the end of the frame.
    /// </summary>
    public static void SafeUpdate(this EBGWidgetContainer container, bool immediate)
    {
        if (container != null)
        {
            container.ForceFullUpdate(immediate);
        }
    }

    /// <summary>
    /// With reset, the anchors are first reset to their targets.
    /// </summary>
    public static void SafeUpdateAnchors(this UIRect rect, bool reset)
    {
        if (rect != null)
        {
            if (reset)
            {
                rect.ResetAndUpdateAnchors();
            }
            else
            {
                rect.UpdateAnchors();
            }
        }
    }

    /// <summary>
    /// Shows the text (a string id shows its entry), or, when it does not fit the label, as much of
    /// it as fits with an ellipsis in place of its last character.
    /// </summary>
    public static void TruncateWithEllipsis(this UILabel label, string text)
    {
        if (label == null)
        {
            return;
        }
        text = EB.Localizer.GetString(text);
        string fitted;
        if (label.Wrap(text, out fitted))
        {
            label.text = text;
        }
        else
        {
            label.text = fitted.Substring(0, System.Math.Max(0, fitted.Length - 1)) + Ellipsis;
        }
    }
}
