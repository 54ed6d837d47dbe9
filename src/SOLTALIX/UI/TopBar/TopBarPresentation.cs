using SOLTALIX.UI.SystemMessage;

namespace SOLTALIX.UI.TopBar
{
    /// <summary>
    /// What the top bar overlay shows: its resource displays follow the model, its server label,
    /// its back button (usable while a screen is open to go back from), the bound buttons' enabled
    /// and locked state (a "Lock" object under the button) and its system-message banner.
    /// </summary>
    public class TopBarPresentation
    {
        private ResourceDisplayWidget[] _resourceDisplays;
        private BasicInputHandler _backButton;
        private ButtonInfo[] _buttons;

        public void Init(FuseTopBarOverlay overlay, TopBarModel model)
        {
            _backButton = EB.Util.FindComponentUnder<BasicInputHandler>(overlay.gameObject, "BackButton");
            _buttons = EB.Util.FindAllComponents<ButtonInfo>(overlay.gameObject);
            _resourceDisplays = EB.Util.FindAllComponents<ResourceDisplayWidget>(overlay.gameObject);
            foreach (ResourceDisplayWidget display in _resourceDisplays)
            {
                display.SetProvider(model);
            }
            FuseUtil.SafeSetText(EB.Util.FindComponent<UILabel>(overlay.gameObject, "ServerLabel"), model.GetServerLabel());

            SystemMessagePresentation banner = EB.Util.FindComponent<SystemMessagePresentation>(overlay.gameObject);
            if (banner != null)
            {
                banner.Model = new SystemMessageModel();
                banner.SetData();
            }
            UpdateBackButton();
        }

        public void DeInit()
        {
            foreach (ResourceDisplayWidget display in _resourceDisplays)
            {
                display.SetProvider(null);
            }
        }

        public void UpdateBackButton()
        {
            _backButton.SetEnabled(WindowManager.Instance.Peek(RobotsWindowLayer.Screen) != null);
        }

        public void UpdateButton(string buttonId, bool isEnabled, bool isLocked)
        {
            foreach (ButtonInfo button in _buttons)
            {
                if (button.buttonId == buttonId)
                {
                    EB.Util.FindComponent<BasicInputHandler>(button.gameObject).SetEnabled(isEnabled);
                    FuseUtil.SafeSetActive(EB.Util.GetObjectExactMatch(button.gameObject, "Lock"), isLocked);
                }
            }
        }
    }
}
