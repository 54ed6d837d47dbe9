namespace Legacy
{
    /// <summary>
    /// A player taking part in an alliance quest, as an alliance event names it.
    /// </summary>
    public class QuestUserInfo
    {
    }
}
