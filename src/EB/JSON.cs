/*
 * Parse builds a JsonDocument and copies its tree through the recursive ToValue into the Hashtable
 * and ArrayList values that the Dot readers expect. Stringify goes the other way through Write,
 * which dispatches on the runtime type in a fixed order; that order matters because enums, strings
 * and dictionaries also match the later, broader checks.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace EB
{
    /// <summary>
    /// JSON text to and from plain values: objects are Hashtables, arrays ArrayLists, whole
    /// numbers int (long when too big), other numbers double.
    /// </summary>
    public static class JSON
    {
        /// <summary>
        /// Gives null for text that is not JSON.
        /// </summary>
        public static object Parse(string json)
        {
            // JsonDocument.Parse would throw on empty text, so null and "" return null here first.
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            try
            {
                // ToValue copies everything into new objects before the using block disposes the
                // document.
                using (var document = JsonDocument.Parse(json))
                {
                    return ToValue(document.RootElement);
                }
            }
            catch (JsonException)
            {
                // Malformed text such as "{" ends here; other exception types are not caught.
                return null;
            }
        }

        private static object ToValue(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var table = new Hashtable();
                    foreach (var property in element.EnumerateObject())
                    {
                        // With duplicate names, the last one wins: {"a":1,"a":2} gives a = 2.
                        table[property.Name] = ToValue(property.Value);
                    }
                    return table;
                case JsonValueKind.Array:
                    var list = new ArrayList();
                    foreach (var item in element.EnumerateArray())
                    {
                        list.Add(ToValue(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    int i;
                    long l;
                    // The narrowest type wins: 5 gives an int, 3000000000 a long, and 1.5 a
                    // double.
                    if (element.TryGetInt32(out i))
                    {
                        return i;
                    }
                    if (element.TryGetInt64(out l))
                    {
                        return l;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    // JSON null lands here.
                    return null;
            }
        }

        /// <summary>
        /// Writes the value as JSON on one line. The indent is taken for the callers' form: every
        /// caller passes none.
        /// </summary>
        public static string Stringify(object value, string indent)
        {
            // The indent is ignored.
            return Stringify(value);
        }

        public static string Stringify(object value)
        {
            var text = new StringBuilder();
            Write(text, value);
            return text.ToString();
        }

        private static void Write(StringBuilder text, object value)
        {
            if (value == null)
            {
                text.Append("null");
            }
            else if (value is string || value is char)
            {
                text.Append(JsonSerializer.Serialize(value.ToString()));
            }
            else if (value is bool)
            {
                text.Append((bool)value ? "true" : "false");
            }
            else if (value is Enum)
            {
                // This check comes before the primitive one because enums are IConvertible; an
                // enum value is written as its number.
                text.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
            }
            else if (value is float || value is double || value is decimal)
            {
                // "R" with the invariant culture always uses "." and round-trips the double, but a
                // float is widened first: 0.1f is written as 0.10000000149011612.
                text.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
            }
            else if (value is IConvertible && value.GetType().IsPrimitive)
            {
                text.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else if (value is IDictionary)
            {
                // Dictionaries are checked before IEnumerable because a Hashtable is also
                // enumerable and would otherwise be written as an array of entries.
                text.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    text.Append(first ? "" : ",");
                    // Keys go through ToString, so key 1 becomes "1"; the order of the pairs is
                    // whatever the dictionary enumerates.
                    text.Append(JsonSerializer.Serialize(entry.Key.ToString())).Append(':');
                    Write(text, entry.Value);
                    first = false;
                }
                text.Append('}');
            }
            else if (value is IEnumerable)
            {
                text.Append('[');
                bool first = true;
                foreach (var item in (IEnumerable)value)
                {
                    text.Append(first ? "" : ",");
                    Write(text, item);
                    first = false;
                }
                text.Append(']');
            }
            else
            {
                // Any other object is written as its quoted ToString text, not field by field.
                text.Append(JsonSerializer.Serialize(value.ToString()));
            }
        }
    }
}
