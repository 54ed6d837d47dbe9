/*
 * Narrows the legacy quest map's start, end and indexed tiles to MapTile, giving null for a tile
 * of any other type.
 */
namespace Quests
{
    public class Map : Legacy.QuestMap
    {
        public new MapTile startTile
        {
            get { return base.startTile as MapTile; }
        }

        public new MapTile endTile
        {
            get { return base.endTile as MapTile; }
        }

        public MapTile GetTile(int position)
        {
            return tiles[position] as MapTile;
        }
    }
}
