/*
 * Every typed reader goes through Find, which gives null for any miss. The reader then checks the
 * runtime type of what it found against the kinds JSON.Parse produces (string, int, long, double,
 * bool, Hashtable, ArrayList) and returns the caller's default when it does not match.
 */
using System.Collections;

namespace EB
{
    /// <summary>
    /// Reads typed values out of parsed JSON by key; a dotted key ("user.name") walks into nested
    /// tables. A missing value, or one of another type, gives the default.
    /// </summary>
    public static class Dot
    {
        /// <summary>
        /// Every call to the two-argument Array shares this one list, so it is wrapped read-only:
        /// adding to it throws NotSupportedException instead of changing what other callers get.
        /// </summary>
        public static readonly ArrayList EmptyArray = ArrayList.ReadOnly(new ArrayList());

        public static object Find(string key, object data)
        {
            // "user.name" walks two steps, "user" then "name", and a key without dots takes one
            // step; a null key throws here.
            foreach (var part in key.Split('.'))
            {
                var table = data as IDictionary;
                // A step that lands on something other than a table, such as "user.name" where
                // user is a string, ends the same way as an absent key; a key that is present but
                // holds null also yields null.
                if (table == null || !table.Contains(part))
                {
                    return null;
                }
                data = table[part];
            }
            return data;
        }

        public static string String(string key, object data, string defaultValue)
        {
            var value = Find(key, data);
            return value as string ?? defaultValue;
        }

        public static int Integer(string key, object data, int defaultValue)
        {
            var value = Find(key, data);
            int parsed;
            // Numeric strings count as well: "42" gives 42, while "4.2" fails the parse and, being
            // a string, falls through to the default.
            if (value is string && int.TryParse((string)value, out parsed))
            {
                return parsed;
            }
            // Convert.ToInt32 rounds a double to the nearest even number (2.5 gives 2, 3.7 gives
            // 4), and a long outside the int range throws OverflowException.
            return value is double || value is int || value is long ? System.Convert.ToInt32(value) : defaultValue;
        }

        public static float Single(string key, object data, float defaultValue)
        {
            var value = Find(key, data);
            // Unlike Integer, a numeric string here gives the default rather than being parsed.
            return value is double || value is int || value is long ? System.Convert.ToSingle(value) : defaultValue;
        }

        public static bool Bool(string key, object data, bool defaultValue)
        {
            var value = Find(key, data);
            return value is bool ? (bool)value : defaultValue;
        }

        public static Hashtable Object(string key, object data, Hashtable defaultValue)
        {
            return Find(key, data) as Hashtable ?? defaultValue;
        }

        public static ArrayList Array(string key, object data, ArrayList defaultValue)
        {
            return Find(key, data) as ArrayList ?? defaultValue;
        }

        /// <summary>
        /// Without a default, a missing array reads as empty.
        /// </summary>
        public static ArrayList Array(string key, object data)
        {
            return Array(key, data, EmptyArray);
        }
    }
}
