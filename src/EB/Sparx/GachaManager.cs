/*
 * Replaces its three tables whole on each fetch and answers lookups from what the last fill left;
 * before any fill they are empty, so lookups give null or 0.
 */
using System.Collections;
using System.Collections.Generic;

namespace EB.Sparx
{
    /// <summary>
    /// The player's gacha, from the server's "gacha" section: the sets of boxes ("sets"), and the
    /// fragments and tokens held by box token ("fragments", "tokens"). Each fill raises DataChanged,
    /// then FragmentsChanged with the fragment balances.
    /// </summary>
    public class GachaManager : SubSystem
    {
        private List<GachaSet> _sets = new List<GachaSet>();
        private Dictionary<string, int> _fragments = new Dictionary<string, int>();
        private Dictionary<string, int> _tokens = new Dictionary<string, int>();

        public event EB.Action DataChanged;

        public event EB.Action<Dictionary<string, int>> FragmentsChanged;

        public override void Connect()
        {
            Fetch("gacha", data =>
            {
                _sets = new List<GachaSet>();
                foreach (Hashtable set in Dot.Array("sets", data))
                {
                    _sets.Add(new GachaSet(set));
                }
                // The empty Hashtable given as default turns an absent section into no counts
                // rather than a null to iterate.
                _fragments = Counts(Dot.Object("fragments", data, new Hashtable()));
                _tokens = Counts(Dot.Object("tokens", data, new Hashtable()));
                FuseUtil.SafeInvoke(DataChanged);
                // Listeners get a copy, so changing it does not alter the balances
                // GetFragmentCount reads.
                FuseUtil.SafeInvoke(FragmentsChanged, new Dictionary<string, int>(_fragments));
            });
        }

        public GachaSet GetGachaSet(string name)
        {
            // List.Find gives null when no set has the name; with duplicate names the first one
            // wins.
            return _sets.Find(set => set.Name == name);
        }

        /// <summary>
        /// The first box, in any set, that the token opens.
        /// </summary>
        public GachaBox GetBoxForToken(string token)
        {
            foreach (GachaSet set in _sets)
            {
                GachaBox box = set.Boxes.Find(b => b.Token == token);
                if (box != null)
                {
                    return box;
                }
            }
            return null;
        }

        public int GetFragmentCount(string token)
        {
            int count;
            // The null check matters because Dictionary.TryGetValue throws on a null key; a null
            // token yields 0 instead.
            return token != null && _fragments.TryGetValue(token, out count) ? count : 0;
        }

        public int GetTokenCount(string token)
        {
            int count;
            return token != null && _tokens.TryGetValue(token, out count) ? count : 0;
        }

        private static Dictionary<string, int> Counts(Hashtable data)
        {
            Dictionary<string, int> counts = new Dictionary<string, int>();
            foreach (DictionaryEntry entry in data)
            {
                // Each key must be a string or the cast throws; the value is read again through
                // Dot.Integer by that key, with 0 as fallback.
                counts[(string)entry.Key] = Dot.Integer((string)entry.Key, data, 0);
            }
            return counts;
        }
    }
}
