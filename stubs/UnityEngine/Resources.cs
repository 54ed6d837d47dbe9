// Stand-in for the Unity engine's Resources.Load: it reads the Resources/ folder beside the
// program. A prefab is a JSON file (Resources/<path>.json: objects with their components and
// fields, DESIGN.md "Prefabs and the screen") held as an asset outside the scene until it is
// instantiated; a TextAsset is the file's text. Not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            var file = Path.Combine(Folder, path + ".json");
            if (!File.Exists(file)) file = Path.Combine(Folder, path + ".txt");
            if (!File.Exists(file)) return null;
            // A new TextAsset is made on every call, so two loads of one path give different
            // objects, unlike Unity, which hands back the same loaded asset.
            if (type == typeof(TextAsset)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };

            GameObject prefab;
            if (!s_prefabs.TryGetValue(path, out prefab) || prefab == null)
            {
                var data = EB.JSON.Parse(File.ReadAllText(file)) as Hashtable;
                if (data == null) throw new FormatException("Prefab " + file + " is not a JSON object");
                prefab = new PrefabReader(path).Read(data);
                s_prefabs[path] = prefab;
            }
            if (type == typeof(GameObject) || type == typeof(Object)) return prefab;
            return prefab.GetComponent(type);
        }

        class PrefabReader
        {
            readonly string _path;
            readonly List<KeyValuePair<Component, Hashtable>> _fields = new List<KeyValuePair<Component, Hashtable>>();
            GameObject _root;

            public PrefabReader(string path) { _path = path; }

            public GameObject Read(Hashtable data)
            {
                _root = Build(data, null);
                foreach (var pair in _fields)
                    foreach (DictionaryEntry field in pair.Value) Set(pair.Key, (string)field.Key, field.Value);
                return _root;
            }

            GameObject Build(Hashtable node, Transform parent)
            {
                var go = new GameObject(EB.Dot.String("name", node, "GameObject"), null, false);
                if (parent != null) go.transform.SetParentInternal(parent);
                if (node["active"] is bool active && !active) go.SetActive(false);
                foreach (Hashtable c in EB.Dot.Array("components", node))
                {
                    var typeName = EB.Dot.String("type", c, null);
                    var type = FindType(typeName);
                    if (type == null) throw new FormatException(_path + ": no component type " + typeName);
                    var component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
                    var fields = EB.Dot.Object("fields", c, null);
                    if (fields != null) _fields.Add(new KeyValuePair<Component, Hashtable>(component, fields));
                }
                foreach (Hashtable child in EB.Dot.Array("children", node)) Build(child, go.transform);
                return go;
            }

            static Type FindType(string name)
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    var type = assembly.GetType(name, false);
                    if (type != null) return type;
                }
                return null;
            }

            void Set(Component target, string name, object value)
            {
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                for (var t = target.GetType(); t != null; t = t.BaseType)
                {
                    var field = t.GetField(name, all | BindingFlags.DeclaredOnly);
                    if (field != null) { field.SetValue(target, Convert(value, field.FieldType)); return; }
                }
                var property = target.GetType().GetProperty(name, all);
                if (property == null || !property.CanWrite) throw new FormatException(_path + ": " + target.GetType().Name + " has no field " + name);
                property.SetValue(target, Convert(value, property.PropertyType));
            }

            object Convert(object value, Type type)
            {
                if (value == null) return null;
                if (typeof(Object).IsAssignableFrom(type)) return Reference((string)value, type);
                if (type == typeof(string)) return value.ToString();
                if (type.IsEnum) return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
                if (type.IsPrimitive) return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
                if (type.IsArray)
                {
                    var list = (ArrayList)value;
                    var array = Array.CreateInstance(type.GetElementType(), list.Count);
                    for (int i = 0; i < list.Count; i++) array.SetValue(Convert(list[i], type.GetElementType()), i);
                    return array;
                }
                if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
                {
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (var item in (ArrayList)value) list.Add(Convert(item, type.GetGenericArguments()[0]));
                    return list;
                }
                var result = Activator.CreateInstance(type, true);
                foreach (DictionaryEntry entry in (Hashtable)value)
                {
                    var field = type.GetField((string)entry.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (field == null) throw new FormatException(_path + ": " + type.Name + " has no field " + entry.Key);
                    field.SetValue(result, Convert(entry.Value, field.FieldType));
                }
                return result;
            }

            /// <summary>"Header/Title" names an object of this prefab; "asset:UI/X" another prefab.</summary>
            Object Reference(string path, Type type)
            {
                if (path.StartsWith("asset:")) return Load(path.Substring(6), type);
                var go = path.Length == 0 ? _root : _root.transform.Find(path)?.gameObject;
                if (go == null) throw new FormatException(_path + ": no object " + path);
                if (type == typeof(GameObject)) return go;
                return go.GetComponent(type) ?? throw new FormatException(_path + ": " + path + " has no " + type.Name);
            }
        }
    }
}
