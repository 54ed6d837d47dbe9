using UnityEngine;

/// <summary>
/// The fight's full-screen overlays (the knockout banners), each a child object named as its
/// OverlayName; playing one shows it.
/// </summary>
public class HudOverlaysController : MonoBehaviour
{
    public enum OverlayName
    {
        KO_PLAYER1_WIN,
        KO_PLAYER2_WIN
    }

    public void PlayOverlay(OverlayName overlayName)
    {
        GameObject overlay = EB.Util.GetObjectExactMatch(gameObject, overlayName.ToString());
        if (overlay != null)
        {
            overlay.SetActive(true);
        }
    }
}
