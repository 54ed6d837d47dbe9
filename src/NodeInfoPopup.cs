/// <summary>
/// The popup that shows a board node's details in expandable tabs (ExpandableTabNodeInfo).
/// </summary>
public class NodeInfoPopup
{
    /// <summary>
    /// What the popup shows of one node: one of the data classes below, for the node's tile.
    /// </summary>
    public class NodeInfoData
    {
        public NodeInfoData(DataClass data)
        {
            Data = data;
        }

        public DataClass Data { get; private set; }

        public T GetData<T>() where T : DataClass
        {
            return Data as T;
        }

        public class DataClass
        {
            public Quests.MapTile Tile;
        }

        public class BuffDataClass : DataClass
        {
            /// <summary>
            /// The board's object for a tile's node; null when the board does not show it.
            /// </summary>
            public EB.Function<UnityEngine.GameObject, Quests.MapTile> GetNodeControllerForTile;

            /// <summary>
            /// The strings-table id of the buffs' heading.
            /// </summary>
            public string DisplayType;
        }

        public class ChestDataClass : DataClass
        {
            public EB.Sparx.RedeemerItem ChestData;
        }

        public class ActorDataClass : DataClass
        {
            public HeroData Actor;
        }
    }
}
