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
    /// The container measures its widgets again, always at once.
    /// </summary>
    public static void SafeUpdate(this EBGWidgetContainer container, bool immediate)
    {
        if (container != null)
        {
            container.ForceFullUpdate();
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
    /// Shows the text, or, when it does not fit the label, as much of it as fits with an ellipsis
    /// in place of its last character.
    /// </summary>
    public static void TruncateWithEllipsis(this UILabel label, string text)
    {
        if (label == null)
        {
            return;
        }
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
