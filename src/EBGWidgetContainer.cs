using UnityEngine;

/// <summary>
/// Sizes itself to the widgets under it: its height is the tallest one's. It measures again when
/// enabled and when told to.
/// </summary>
public class EBGWidgetContainer : MonoBehaviour
{
    public int height { get; private set; }

    void OnEnable()
    {
        ForceFullUpdate();
    }

    public void ForceFullUpdate()
    {
        height = 0;
        foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
        {
            height = Mathf.Max(height, widget.height);
        }
    }
}
