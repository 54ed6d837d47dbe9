using EB.Sparx;

/// <summary>
/// A player's profile: their name, their alliance's tag and their level. It is opened with
/// Parameters as its data.
/// </summary>
public class PlayerProfilePopup : Window
{
    public class Parameters
    {
        public Id ID;
        public UserProfile PlayerProfile;
    }

    protected override void SetupWindow()
    {
        UserProfile profile = ((Parameters)windowInfo.initData.data).PlayerProfile;
        string tag = AllianceUtil.FormatTag(profile.Tag);
        EB.UIUtils.SetLabelContents(gameObject, "Name", profile.Name, true);
        EB.UIUtils.SetLabelContents(gameObject, "Tag", tag, !string.IsNullOrEmpty(tag));
        EB.UIUtils.SetLabelContents(gameObject, "Level", EB.Localizer.Format("ID_UI_PLAYER_PROFILE_LEVEL", profile.Level), true);
        TformUIUtil.SetButtonOnClickEvent(EB.Util.GetObjectExactMatch(gameObject, "CloseButton"), go => CloseWindow());
        base.SetupWindow();
    }
}
