/// <summary>
/// The tutorials' progress, kept on the device: a tutorial is complete once its name holds a value
/// other than 0 in the profile.
/// </summary>
public static class TutorialManagerHelper
{
    public static bool IsTutorialComplete(string tutorialName)
    {
        return Profile.Instance.GetIntValue(tutorialName, 0) != 0;
    }
}
