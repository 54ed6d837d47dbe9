/*
 * Reads one quest-list entry out of a hashtable once, at construction, and exposes the values as
 * read-only properties.
 */
namespace Quests
{
    using System.Collections;
    using EB;

    /// <summary>
    /// A quest as the quest list shows it: {"layout", "category", "sid", "minDifficulty",
    /// "maxDifficulty"}.
    /// </summary>
    public class Summary
    {
        public Summary(Hashtable data)
        {
            // The Layout is always constructed, even when the key is absent, in which case it
            // receives the null fallback.
            layout = new Layout(Dot.Object("layout", data, null));
            category = Dot.String("category", data, string.Empty);
            sid = Dot.String("sid", data, string.Empty);
            // Missing difficulties read as 0, and the two bounds are taken as given, without any
            // ordering check.
            minDifficulty = Dot.Integer("minDifficulty", data, 0);
            maxDifficulty = Dot.Integer("maxDifficulty", data, 0);
        }

        public Layout layout { get; private set; }
        public string category { get; private set; }
        public string sid { get; private set; }
        public int minDifficulty { get; private set; }
        public int maxDifficulty { get; private set; }
    }
}
