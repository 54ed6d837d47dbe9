namespace EB.Missions
{
    /// <summary>
    /// Builds the parts of a mission (its map, the map's tiles, the players on it) for the base
    /// manager and the quest store; the game's quest module hands in its own
    /// (BaseManager.missionsBuilderFactory).
    /// </summary>
    public interface IBuilderFactory
    {
        Legacy.QuestMap CreateMap();
        Legacy.QuestMapTile CreateTile();
        Legacy.QuestUserInfo CreateUserInfo();
    }
}
