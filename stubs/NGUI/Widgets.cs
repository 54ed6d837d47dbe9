// Stand-in for the NGUI widgets (UIRect, UIWidget, UILabel, UIBasicSprite, UISprite, UITexture):
// what a widget shows (text, sprite name, colour, alpha, size) is kept for the screen print, which
// is this stand-in's renderer. Not NGUI's code.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>The alpha on screen: this rect's own times every panel above it.</summary>
    public float finalAlpha
    {
        get
        {
            float a = alpha;
            for (var t = transform.parent; t != null; t = t.parent)
            {
                var panel = t.GetComponent<UIPanel>();
                if (panel != null) a *= panel.alpha;
            }
            return a;
        }
    }

    public GameObject cachedGameObject { get { return gameObject; } }

    public Transform cachedTransform { get { return transform; } }
}

public class UIWidget : UIRect
{
    public int width = 100;
    public int height = 100;
    public int depth;
    public Color color = Color.white;

    /// <summary>False keeps the widget off the screen while its object stays active.</summary>
    public bool isRendering = true;

    public override float alpha { get { return color.a; } set { color.a = value; } }

    // The screen print reads each widget as it is, so a change has nothing to rebuild.
    public void SetDirty() { }

    public void MarkAsChanged() { }

    public void UpdateVisibility(bool visibleByAlpha, bool visibleByPanel)
    {
        isRendering = visibleByAlpha && visibleByPanel;
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = string.Empty;

    public bool supportEncoding = true;

    public string text
    {
        get { return mText; }
        set
        {
            if (value == mText) return;
            mText = value ?? string.Empty;
            MarkAsChanged();
        }
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    public Flip flip = Flip.Nothing;
}

public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName = string.Empty;

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            if (value == mSpriteName) return;
            mSpriteName = value;
            MarkAsChanged();
        }
    }
}

/// <summary>Art is not shipped: a texture widget draws nothing but its size and colour.</summary>
public class UITexture : UIBasicSprite
{
}
