using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Marks the class that InterfaceInjector creates for the interfaces it implements, under a name
/// ("default"). No class names a variant.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class InjectorClassAttribute : Attribute
{
    public InjectorClassAttribute(string name, string variant = null)
    {
        Name = name;
    }

    public string Name { get; private set; }
}

/// <summary>
/// Creates the implementation of an interface: the class marked InjectorClass("default") that
/// implements it. Each call gives a new instance.
/// </summary>
public static class InterfaceInjector
{
    private const string DefaultName = "default";

    private static readonly Dictionary<Type, Type> _implementations = new Dictionary<Type, Type>();

    public static T Get<T>() where T : class
    {
        Type implementation;
        if (!_implementations.TryGetValue(typeof(T), out implementation))
        {
            foreach (Type type in typeof(InterfaceInjector).Assembly.GetTypes())
            {
                InjectorClassAttribute attribute = type.GetCustomAttribute<InjectorClassAttribute>();
                if (attribute != null && attribute.Name == DefaultName && typeof(T).IsAssignableFrom(type))
                {
                    implementation = type;
                    break;
                }
            }
            _implementations[typeof(T)] = implementation;
        }
        if (implementation == null)
        {
            EB.Debug.LogError("InterfaceInjector > nothing implements {0}", typeof(T).Name);
            return null;
        }
        return (T)Activator.CreateInstance(implementation);
    }
}
