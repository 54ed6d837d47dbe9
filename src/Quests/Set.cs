namespace Quests
{
    using System.Collections;
    using System.Collections.Generic;
    using EB;

    /// <summary>
    /// A set of quests of one category: {"category", "quests": [sid, ...]}.
    /// </summary>
    public class Set
    {
        public Set(Hashtable data)
        {
            category = Dot.String("category", data, string.Empty);
            quests = new List<string>();
            foreach (var sid in Dot.Array("quests", data))
            {
                quests.Add(sid as string);
            }
        }

        public string category { get; private set; }
        public List<string> quests { get; private set; }
    }
}
