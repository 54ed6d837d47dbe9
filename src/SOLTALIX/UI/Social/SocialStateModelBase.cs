using UnityEngine;

namespace SOLTALIX.UI.Social
{
    /// <summary>
    /// Base of the model behind one social hub state: whether the state can be shown and entered,
    /// its badge, and its sub-states. It listens to the server's managers only between
    /// BeginListeningToSparxManagers and StopListeningToSparxManagers. By default a state is
    /// visible and accessible and has no badge.
    /// </summary>
    public abstract class SocialStateModelBase : MonoBehaviour
    {
        /// <summary>
        /// What a tab's badge shows: the count of new things, none when 0.
        /// </summary>
        public class BadgeState
        {
            public int Count;
        }

        /// <summary>
        /// A sub-state shown on its parent's tab, with its own text and badge.
        /// </summary>
        public class SubStateInfo
        {
            public string SubStateID;
            public string StateText;
            public BadgeState Badge;
            public EB.Action<BadgeState> BadgeStateUpdated;

            public virtual BadgeState GetBadgeState()
            {
                return Badge;
            }

            public virtual string GetStateText()
            {
                return StateText;
            }
        }

        public string StateName { get; set; }

        public EB.Action<BadgeState> BadgeStateUpdated;

        public EB.Action SubStatesUpdated;

        public virtual bool SupportsBadges
        {
            get { return false; }
        }

        public virtual bool IsStateAccessible()
        {
            return true;
        }

        public virtual bool IsStateVisible()
        {
            return true;
        }

        public virtual BadgeState GetBadgeState()
        {
            return null;
        }

        public virtual void BeginListeningToSparxManagers()
        {
        }

        public virtual void StopListeningToSparxManagers()
        {
        }
    }
}
