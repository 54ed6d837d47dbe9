// Stand-in for the Unity engine (UnityEngine.GameObject): components, the object tree, activation
// and messages, as the engine runs them. Not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool _activeSelf = true;

        /// <summary>A prefab held as an asset: it is not in the scene and runs no messages.</summary>
        internal bool isAsset;

        public GameObject(string name) : this(name, null, true) { }

        public GameObject(string name, params Type[] types) : this(name, types, true) { }

        internal GameObject(string name, Type[] types, bool inScene)
        {
            this.name = name;
            isAsset = !inScene;
            var t = new Transform();
            Attach(t);
            if (inScene) StandInEngine.roots.Add(this);
            if (types != null)
                foreach (var type in types) AddComponent(type);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !_activeSelf) return false;
                var parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy)
            {
                if (was) Deactivated(); else Activated();
            }
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            // A second Transform is not refused here; Unity will not add one to an object that
            // already has one.
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) c.Activate();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.isAsset) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, list);
        }

        /// <summary>
        /// Inactive parents are searched too; Unity's GetComponentInParent without arguments
        /// returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        /// <summary>Calls the named method on every enabled script of this object, as the engine does.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // No check on activity is made, so the scripts of an inactive object get the message
            // too; Unity sends no messages to inactive objects.
            bool received = false;
            foreach (var c in components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour mb)) continue;
                received |= mb.CallMessage(methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            foreach (var root in StandInEngine.roots.ToArray())
            {
                var found = FindActive(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindActive(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            foreach (var child in go.transform.children)
            {
                var found = FindActive(child.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }

        internal void Activated()
        {
            foreach (var c in components.ToArray()) if (!c.destroyed) c.Activate();
            foreach (var child in transform.children.ToArray())
                if (child.gameObject._activeSelf) child.gameObject.Activated();
        }

        internal void Deactivated()
        {
            foreach (var child in transform.children.ToArray())
                if (child.gameObject._activeSelf) child.gameObject.Deactivated();
            foreach (var c in components.ToArray()) if (!c.destroyed) c.Deactivate();
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) Deactivated();
            DestroyTree();
            transform.SetParentInternal(null);
            StandInEngine.roots.Remove(this);
        }

        void DestroyTree()
        {
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (var c in components.ToArray()) if (!(c is Transform)) c.DestroyNow();
            transform.destroyed = true;
            destroyed = true;
        }

        // ---- cloning, as Instantiate does: the tree is copied and references inside it point at the copies

        internal static GameObject CloneTree(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyObjects(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            var t = copy.transform;
            var o = original.transform;
            t.localPosition = o.localPosition;
            t.localRotation = o.localRotation;
            t.localScale = o.localScale;
            if (parent != null) t.SetParent(parent, false);
            else StandInEngine.roots.Add(copy);
            if (copy.activeInHierarchy) copy.Activated();
            return copy;
        }

        static GameObject CopyObjects(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, null, false);
            copy.isAsset = false;
            copy._activeSelf = original._activeSelf;
            copy.layer = original.layer;
            copy.tag = original.tag;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in original.transform.children)
            {
                var childCopy = CopyObjects(child.gameObject, map);
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
                childCopy.transform.localScale = child.localScale;
                childCopy.transform.SetParentInternal(copy.transform);
            }
            return copy;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // A null field stays null in the copy; Unity's serializer stores no null for strings,
            // arrays, lists or serializable classes, so its clone gets an empty or fresh value
            // there instead.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Object obj)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            // Any other value, such as a delegate or a dictionary, is handed to the copy as the
            // same reference; Unity does not serialize such fields, so its clone keeps whatever
            // its own constructor gives them.
            return value;
        }
    }
}
