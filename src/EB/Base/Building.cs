using System.Collections;

namespace EB.Base
{
    /// <summary>
    /// A building of a base: {"key" (what building it is), "position" (the map tile it stands on)}.
    /// </summary>
    public class Building
    {
        public Building(Hashtable data)
        {
            key = Dot.String("key", data, string.Empty);
            position = Dot.Integer("position", data, 0);
        }

        public string key { get; private set; }
        public int position { get; private set; }
    }
}
