using UnityEngine;

/// <summary>
/// A place in a prefab that shows another prefab: once prefab is set, an instance of it is made
/// under this object.
/// </summary>
public class SharedComponentInstance : MonoBehaviour
{
    public GameObject prefab;

    public GameObject instance { get; private set; }

    void Awake()
    {
        CreateInstance();
    }

    void Update()
    {
        CreateInstance();
    }

    private void CreateInstance()
    {
        if (instance == null && prefab != null)
        {
            instance = NGUITools.AddChild(gameObject, prefab);
        }
    }
}
