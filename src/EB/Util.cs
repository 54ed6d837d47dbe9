using System.Collections.Generic;
using UnityEngine;

namespace EB
{
    /// <summary>
    /// Finds objects and components in a tree by name. Searches go depth first and include
    /// inactive objects, so a window can find the parts it has not shown yet.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// An instance of the prefab under the parent; none for no prefab.
        /// </summary>
        public static GameObject AddChild(GameObject parent, GameObject prefab)
        {
            return prefab != null ? NGUITools.AddChild(parent, prefab) : null;
        }

        /// <summary>
        /// The first T on the object or below it.
        /// </summary>
        public static T FindComponent<T>(GameObject root) where T : class
        {
            if (root == null)
            {
                return null;
            }
            return root.GetComponentInChildren<T>(true);
        }

        /// <summary>
        /// The first T below the root that sits on an object with the given name.
        /// </summary>
        public static T FindComponent<T>(GameObject root, string name) where T : class
        {
            if (root == null)
            {
                return null;
            }
            foreach (var component in root.GetComponentsInChildren<T>(true))
            {
                if ((component as Component).gameObject.name == name)
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// The first T on or below the object with the given name.
        /// </summary>
        public static T FindComponentUnder<T>(GameObject root, string name) where T : class
        {
            return FindComponent<T>(GetObjectExactMatch(root, name));
        }

        /// <summary>
        /// The first T on the object or one of its parents.
        /// </summary>
        public static T FindComponentUpwards<T>(GameObject start) where T : class
        {
            if (start == null)
            {
                return null;
            }
            return start.GetComponentInParent<T>();
        }

        public static T[] FindAllComponents<T>(GameObject root) where T : class
        {
            if (root == null)
            {
                return new T[0];
            }
            return root.GetComponentsInChildren<T>(true);
        }

        public static bool FloatEquals(float a, float b, float epsilon)
        {
            return Mathf.Abs(a - b) < epsilon;
        }

        /// <summary>
        /// The root and every object below it, parents before their children.
        /// </summary>
        public static List<GameObject> GetObjects(GameObject root)
        {
            List<GameObject> objects = new List<GameObject>() { root };
            foreach (Transform child in root.transform)
            {
                objects.AddRange(GetObjects(child.gameObject));
            }
            return objects;
        }

        /// <summary>
        /// The first object on or below the root whose name is exactly the given one.
        /// </summary>
        public static GameObject GetObjectExactMatch(GameObject root, string name)
        {
            if (root == null)
            {
                return null;
            }
            if (root.name == name)
            {
                return root;
            }
            foreach (Transform child in root.transform)
            {
                var found = GetObjectExactMatch(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
