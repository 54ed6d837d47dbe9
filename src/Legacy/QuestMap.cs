using System.Collections;
using System.Collections.Generic;

namespace Legacy
{
    /// <summary>
    /// The map of a quest: {"start": tile, "end": tile, "tiles": [tile]}, its tiles built with the
    /// missions builder factory. A tile's position is its place in "tiles".
    /// </summary>
    public class QuestMap
    {
        public QuestMapTile startTile { get; private set; }
        public QuestMapTile endTile { get; private set; }
        public List<QuestMapTile> tiles { get; private set; }

        public void Read(Hashtable data, EB.Missions.IBuilderFactory factory)
        {
            startTile = ReadTile(EB.Dot.Object("start", data, null), factory);
            endTile = ReadTile(EB.Dot.Object("end", data, null), factory);
            tiles = new List<QuestMapTile>();
            foreach (Hashtable tile in EB.Dot.Array("tiles", data))
            {
                tiles.Add(ReadTile(tile, factory));
            }
        }

        private static QuestMapTile ReadTile(Hashtable data, EB.Missions.IBuilderFactory factory)
        {
            if (data == null)
            {
                return null;
            }
            var tile = factory.CreateTile();
            tile.Read(data);
            return tile;
        }
    }
}
