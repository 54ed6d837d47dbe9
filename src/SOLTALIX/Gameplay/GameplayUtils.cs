using SOLTALIX.MoveEditor;
using UnityEngine;

namespace SOLTALIX.Gameplay
{
    public static class GameplayUtils
    {
        /// <summary>
        /// The plane of an attached object's own axes that stays as the mirror shows it, when it
        /// follows a flipped fighter.
        /// </summary>
        public enum ReflectionPlane
        {
            YZ,
            XY
        }

        /// <summary>
        /// The object's T, added when it has none.
        /// </summary>
        public static T GetOrAddComponent<T>(GameObject gameObject) where T : Component
        {
            return MoveUtils.GetOrAddComponent<T>(gameObject);
        }
    }
}
