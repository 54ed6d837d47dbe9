namespace Quests
{
    /// <summary>
    /// A player in an alliance quest, as this module's builder makes it.
    /// </summary>
    public class Player : Legacy.QuestUserInfo
    {
    }
}
