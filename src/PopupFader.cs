using UnityEngine;

/// <summary>
/// The shade behind a popup: a touch on it asks the popup (its Listener) what to do, which is
/// usually to close.
/// </summary>
public class PopupFader : MonoBehaviour
{
    public interface Listener
    {
        bool OnFaderClicked();
    }

    void OnClick()
    {
        Listener listener = EB.Util.FindComponentUpwards<Listener>(gameObject);
        if (listener != null)
        {
            listener.OnFaderClicked();
        }
    }
}
