using UnityEngine;

/// <summary>
/// A shared component instance seen through the component its prefab carries (Instance), once
/// the instance is made.
/// </summary>
public abstract class SharedComponentReference<T> where T : Component
{
    public SharedComponentInstance SharedComponent;

    public T Instance
    {
        get { return SharedComponent != null ? EB.Util.FindComponent<T>(SharedComponent.instance) : null; }
    }
}

[System.Serializable]
public class ButtonSharedComponent : SharedComponentReference<BasicInputHandler>
{
}

[System.Serializable]
public class TformButtonSharedComponent : SharedComponentReference<TFormInputHandler>
{
}
