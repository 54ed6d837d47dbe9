using System;
using System.Reflection;

namespace SOLTALIX
{
    /// <summary>
    /// Finds the game's types by the names that data gives them.
    /// </summary>
    public static class SerializationHelpers
    {
        public class ReflectedType
        {
            public Type Type;

            public ReflectedType(Type type)
            {
                Type = type;
            }
        }

        /// <summary>
        /// The type with this full name ("Namespace.Class") in the loaded assemblies, or null.
        /// </summary>
        public static ReflectedType FindType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(typeName, false);
                if (type != null)
                {
                    return new ReflectedType(type);
                }
            }
            return null;
        }

        /// <summary>
        /// True when the type is a subclass of the base type (the base itself does not count).
        /// </summary>
        public static bool DerivesFrom(Type type, Type baseType)
        {
            return type != null && type.IsSubclassOf(baseType);
        }
    }
}
