using UnityEngine;

namespace SOLTALIX.UI.DataBinding
{
    /// <summary>
    /// What a button named by its id (ButtonInfo.buttonId) does when clicked and whether it is
    /// enabled and locked now: a button is enabled and unlocked unless its checks say otherwise.
    /// </summary>
    public class Button
    {
        public string buttonId;
        public EB.Action<GameObject> OnClick;
        public System.Func<bool> enabledCheck;
        public System.Func<bool> lockedCheck;

        public bool IsEnabled()
        {
            return enabledCheck == null || enabledCheck();
        }

        public bool IsLocked()
        {
            return lockedCheck != null && lockedCheck();
        }
    }
}
