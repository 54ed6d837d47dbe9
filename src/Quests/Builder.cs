namespace Quests
{
    /// <summary>
    /// Makes the quest store and the base manager build this module's maps, tiles and players.
    /// </summary>
    public class Builder : EB.Missions.IBuilderFactory
    {
        public static readonly Builder Factory = new Builder();

        public Legacy.QuestMap CreateMap()
        {
            return new Map();
        }

        public Legacy.QuestMapTile CreateTile()
        {
            return new MapTile();
        }

        public Legacy.QuestUserInfo CreateUserInfo()
        {
            return new Player();
        }
    }
}
