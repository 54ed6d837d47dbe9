using UnityEngine;

namespace SOLTALIX.UI.Social
{
    /// <summary>
    /// The badge on a social tab: it shows the count of new things and hides when there are none.
    /// </summary>
    public class SocialBadge : MonoBehaviour
    {
        public class SocialBadgeConfig
        {
            public string PrefabPath = "UI/Fuse/Socials/SocialHub/SocialBadge";
        }

        public static SocialBadgeConfig Config = new SocialBadgeConfig();

        [SerializeField]
        private UILabel _countLabel;

        public void SetBadgeState(SocialStateModelBase.BadgeState badgeState)
        {
            if (badgeState == null || badgeState.Count <= 0)
            {
                Hide(true);
                return;
            }
            _countLabel.text = badgeState.Count.ToString(System.Globalization.CultureInfo.InvariantCulture);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The badge has no fade, so it hides at once either way.
        /// </summary>
        public void Hide(bool immediate)
        {
            gameObject.SetActive(false);
        }
    }
}
