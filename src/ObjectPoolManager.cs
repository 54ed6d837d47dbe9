using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's object pools, one for each of Prefabs, found by the prefab's name.
/// </summary>
public class ObjectPoolManager : MonoBehaviour
{
    public static ObjectPoolManager Instance { get; private set; }

    public static bool IsInitialized
    {
        get { return Instance != null; }
    }

    public List<GameObject> Prefabs = new List<GameObject>();

    /// <summary>
    /// How many instances of one prefab may be out at once.
    /// </summary>
    public int Capacity = 8;

    private readonly Dictionary<string, ObjectPool> _pools = new Dictionary<string, ObjectPool>();

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Null when no prefab has the name.
    /// </summary>
    public T Use<T>(string name, ObjectPool.IOnEvictListener onEvict, ObjectPool.IOnRecycleListener onRecycle) where T : Object
    {
        ObjectPool pool = GetPool(name, name);
        return pool != null ? pool.Use(onEvict, onRecycle) as T : null;
    }

    /// <summary>
    /// An instance of the named prefab from the category's own pool, so that callers of two
    /// categories never share one instance; null when no prefab has the name.
    /// </summary>
    public T Use<T>(string category, string name) where T : Object
    {
        ObjectPool pool = GetPool(category + "/" + name, name);
        return pool != null ? pool.Use(null, null) as T : null;
    }

    /// <summary>
    /// An item that no pool of the name handed out is destroyed.
    /// </summary>
    public void Recycle(string name, Object item)
    {
        ObjectPool pool = GetPool(name, name);
        if (pool == null || !pool.Recycle(item as GameObject))
        {
            Destroy(item);
        }
    }

    private ObjectPool GetPool(string key, string name)
    {
        ObjectPool pool;
        if (!_pools.TryGetValue(key, out pool))
        {
            GameObject prefab = Prefabs.Find(p => p != null && p.name == name);
            if (prefab == null)
            {
                return null;
            }
            pool = new ObjectPool(prefab, Capacity);
            _pools[key] = pool;
        }
        return pool;
    }
}
