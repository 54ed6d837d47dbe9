// The renderer of this stand-in: it prints the active objects of the scene that carry widgets,
// with what each shows (label text, sprite name, colour, alpha, whether it is drawn).
using System.Globalization;
using System.Text;
using UnityEngine;

public static class ScreenPrint
{
    public static string Render()
    {
        var text = new StringBuilder();
        foreach (var root in StandInEngine.SceneRoots) Write(text, root, 0);
        return text.Length > 0 ? text.ToString() : "(nothing on the screen)\n";
    }

    static bool Write(StringBuilder text, GameObject go, int depth)
    {
        if (!go.activeInHierarchy) return false;
        var line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
        var widget = go.GetComponent<UIWidget>();
        var panel = go.GetComponent<UIPanel>();
        if (widget != null)
        {
            var label = widget as UILabel;
            var sprite = widget as UISprite;
            if (label != null) line.Append(" [label \"").Append(label.text).Append("\"]");
            else if (sprite != null) line.Append(" [sprite ").Append(sprite.spriteName).Append(']');
            else line.Append(" [").Append(widget.GetType().Name).Append(']');
            var c = widget.color;
            if (c.r != 1f || c.g != 1f || c.b != 1f) line.Append(" colour ").Append(Hex(c));
            if (!widget.isRendering || !widget.enabled) line.Append(" (not drawn)");
        }
        else if (panel != null) line.Append(" [panel]");
        var rect = (UIRect)widget ?? panel;
        if (rect != null && rect.finalAlpha < 0.999f) line.Append(" alpha ").Append(rect.finalAlpha.ToString("0.00", CultureInfo.InvariantCulture));

        var children = new StringBuilder();
        bool shown = false;
        foreach (Transform child in go.transform) shown |= Write(children, child.gameObject, depth + 1);
        if (rect == null && !shown) return false;
        text.Append(line).Append('\n').Append(children);
        return true;
    }

    static string Hex(Color c)
    {
        return "#" + ((int)(c.r * 255)).ToString("X2") + ((int)(c.g * 255)).ToString("X2") + ((int)(c.b * 255)).ToString("X2");
    }
}
