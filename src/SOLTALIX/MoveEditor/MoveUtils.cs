using UnityEngine;

namespace SOLTALIX.MoveEditor
{
    public static class MoveUtils
    {
        /// <summary>
        /// The object's T, added when it has none.
        /// </summary>
        public static T GetOrAddComponent<T>(GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }
    }
}
