using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace EB
{
    /// <summary>
    /// Turns objects into plain JSON values and back through their public fields marked
    /// [EB.Serializable], each stored under its tag (or its name when it has none). Enums are
    /// stored as ints and nested objects as tables; fields absent from the data keep their values.
    /// </summary>
    public static class Serialization
    {
        /// <summary>
        /// With skipNulls, fields holding null are left out.
        /// </summary>
        public static object Serialize(object obj, bool skipNulls)
        {
            if (obj == null || obj is string || obj.GetType().IsPrimitive)
            {
                return obj;
            }

            if (obj is Enum)
            {
                return Convert.ToInt32(obj);
            }

            if (obj is IEnumerable)
            {
                ArrayList list = new ArrayList();
                foreach (object item in (IEnumerable)obj)
                {
                    list.Add(Serialize(item, skipNulls));
                }
                return list;
            }

            Hashtable table = new Hashtable();
            foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                string tag = GetTag(field);
                object value = field.GetValue(obj);
                if (tag != null && (value != null || !skipNulls))
                {
                    table[tag] = Serialize(value, skipNulls);
                }
            }
            return table;
        }

        /// <summary>
        /// Fills obj from the table under key in data. False when there is no such table or a
        /// value does not fit its field.
        /// </summary>
        public static bool DeserializeUntyped(string key, Hashtable data, ref object obj)
        {
            Hashtable fields = data != null ? data[key] as Hashtable : null;
            if (fields == null || obj == null)
            {
                return false;
            }

            try
            {
                Fill(obj, fields);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }
        }

        private static void Fill(object obj, Hashtable fields)
        {
            foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                string tag = GetTag(field);
                if (tag != null && fields.ContainsKey(tag))
                {
                    field.SetValue(obj, ToType(fields[tag], field.FieldType, field.GetValue(obj)));
                }
            }
        }

        private static object ToType(object value, Type type, object current)
        {
            if (value is Hashtable)
            {
                object target = current ?? Activator.CreateInstance(type);
                Fill(target, (Hashtable)value);
                return target;
            }

            if (value == null)
            {
                return null;
            }

            if (type.IsEnum)
            {
                return Enum.ToObject(type, value);
            }

            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static string GetTag(FieldInfo field)
        {
            SerializableAttribute attribute = field.GetCustomAttribute<SerializableAttribute>(true);
            return attribute != null ? attribute.Tag ?? field.Name : null;
        }
    }
}
