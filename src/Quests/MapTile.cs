namespace Quests
{
    /// <summary>
    /// A tile of a quest map, as this module's builder makes it.
    /// </summary>
    public class MapTile : Legacy.QuestMapTile
    {
    }
}
