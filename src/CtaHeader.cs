using UnityEngine;

/// <summary>
/// The header of a screen that calls the player to act: an icon glyph and the parts its aligner
/// lines up. The screen sets it up with Init, then fills it with UpdateHeader.
/// </summary>
public class CtaHeader : MonoBehaviour
{
    public class CTAHeaderConfig
    {
        /// <summary>
        /// The glyph of the icon font that the icon shows.
        /// </summary>
        public string IconSpriteName;
    }

    [SerializeField] protected UILabel _iconSprite;
    [SerializeField] protected AlignUIElements _aligner;

    public virtual void Init()
    {
    }

    /// <summary>
    /// Lines the header's parts up again once they have been filled.
    /// </summary>
    public void UpdateHeader(CTAHeaderConfig config)
    {
        FuseUIUtil.SafeRefreshAlignedObjects(_aligner);
    }
}
