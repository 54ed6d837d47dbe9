// Stand-in for NGUI's helpers (TweenAlpha, NGUITools, NGUIText). Not NGUI's code.
using System.Text;
using UnityEngine;

/// <summary>Fades the alpha of the widget or panel on its object over time.</summary>
public class TweenAlpha : MonoBehaviour
{
    public float from = 1f;
    public float to = 1f;
    public float duration = 1f;

    float _factor;
    bool _forward = true;

    UIRect Target { get { return GetComponent<UIRect>(); } }

    public float value
    {
        get { var t = Target; return t != null ? t.alpha : 0f; }
        set { var t = Target; if (t != null) t.alpha = value; }
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        tween.from = tween.value;
        tween.to = alpha;
        tween.duration = duration;
        tween._factor = 0f;
        tween._forward = true;
        tween.enabled = true;
        if (duration <= 0f) tween.Sample(1f);
        return tween;
    }

    public void PlayForward()
    {
        _forward = true;
        // The tween always restarts from the beginning here; NGUI's PlayForward goes on from the
        // current factor, so there a finished tween stays at its end until it is reset.
        _factor = 0f;
        enabled = true;
        Sample(0f);
    }

    void Update()
    {
        _factor = duration > 0f ? Mathf.Clamp01(_factor + Time.deltaTime / duration) : 1f;
        Sample(_factor);
    }

    void Sample(float factor)
    {
        _factor = factor;
        float f = _forward ? factor : 1f - factor;
        // The factor moves the alpha in a straight line here; NGUI passes it through the tween's
        // animation curve first.
        value = Mathf.Lerp(from, to, f);
        if (factor >= 1f) enabled = false;
    }
}

public static class NGUITools
{
    /// <summary>An instance of the prefab under the parent, in the parent's layer, at its origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab, parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    public static Camera FindCameraForLayer(int layer)
    {
        foreach (var cam in Object.FindObjectsOfType<Camera>())
            if ((cam.cullingMask & (1 << layer)) != 0) return cam;
        return null;
    }
}

public static class NGUIText
{
    /// <summary>Drops the halves of surrogate pairs that have no partner.</summary>
    public static string CleanInvalidSurrogateCharacters(string text)
    {
        if (string.IsNullOrEmpty(text)) return text;
        var clean = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (char.IsHighSurrogate(c) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1])) { clean.Append(c).Append(text[++i]); }
            else if (!char.IsSurrogate(c)) clean.Append(c);
        }
        return clean.ToString();
    }
}
