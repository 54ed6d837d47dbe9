using System.Collections;
using System.Globalization;

namespace EB
{
    /// <summary>
    /// The strings table (Resources/Localization/strings.json: id to text with {0} places). An id
    /// with no entry is shown as the id.
    /// </summary>
    public static class Localizer
    {
        private const string TablePath = "Localization/strings";

        private static readonly string[] RightToLeftLanguages = { "ar", "fa", "he", "ur" };

        private static Hashtable _table;

        private static Hashtable Table
        {
            get
            {
                if (_table == null)
                {
                    UnityEngine.TextAsset asset = UnityEngine.Resources.Load<UnityEngine.TextAsset>(TablePath);
                    _table = (asset != null ? JSON.Parse(asset.text) as Hashtable : null) ?? new Hashtable();
                }
                return _table;
            }
        }

        public static string GetString(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return id;
            }
            return Table[id] as string ?? id;
        }

        /// <summary>
        /// A float prints with seven significant digits, as on the game's runtime (0.35f * 100 as "35").
        /// </summary>
        public static string Format(string id, params object[] args)
        {
            return string.Format(GetString(id), System.Array.ConvertAll(args, arg => arg is float ? ((float)arg).ToString("G7") : arg));
        }

        public static string GetLocalizedUpperCase(string id)
        {
            return GetString(id).ToUpper(Culture);
        }

        /// <summary>
        /// The table's language, from its "language" entry.
        /// </summary>
        private static CultureInfo Culture
        {
            get { return CultureInfo.GetCultureInfo(Dot.String("language", Table, "en")); }
        }

        public static bool CurrentLanguageIsRightToLeft()
        {
            return System.Array.IndexOf(RightToLeftLanguages, Culture.TwoLetterISOLanguageName) >= 0;
        }
    }
}
