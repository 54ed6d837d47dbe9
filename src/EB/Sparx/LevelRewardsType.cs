using System.Collections;

namespace EB.Sparx
{
    /// <summary>
    /// The current level of one resource: the amount at which it began and the amount at which
    /// the next level begins.
    /// </summary>
    public class LevelRewardsType
    {
        public LevelRewardsType(Hashtable data)
        {
            Name = Dot.String("name", data, string.Empty);
            PreviousResourceThreshold = Dot.Integer("previousThreshold", data, 0);
            NextResourceThreshold = Dot.Integer("nextThreshold", data, 0);
        }

        public string Name { get; private set; }

        public long PreviousResourceThreshold { get; private set; }

        public long NextResourceThreshold { get; private set; }
    }
}
