using UnityEngine;

/// <summary>
/// A scroll view whose items may differ in size; it is initialized once it has started.
/// </summary>
public class DynamicScrollView : MonoBehaviour
{
    public bool isInitialized { get; private set; }

    void Start()
    {
        isInitialized = true;
    }
}
