using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Instances of one prefab for reuse. Use hands out a recycled instance, a new one while fewer
/// than Capacity are out, or else takes back the one out longest (evicting it). The listeners
/// given with an instance hear when it comes back.
/// </summary>
public class ObjectPool
{
    public interface IOnEvictListener
    {
        void OnItemEvicted(Object item);
    }

    public interface IOnRecycleListener
    {
        void OnItemRecycled(Object item);
    }

    private class Loan
    {
        public GameObject Item;
        public IOnEvictListener OnEvict;
        public IOnRecycleListener OnRecycle;
    }

    private readonly GameObject _prefab;
    private readonly int _capacity;
    private readonly List<GameObject> _free = new List<GameObject>();
    private readonly List<Loan> _used = new List<Loan>();

    public ObjectPool(GameObject prefab, int capacity)
    {
        _prefab = prefab;
        _capacity = capacity;
    }

    public GameObject Use(IOnEvictListener onEvict, IOnRecycleListener onRecycle)
    {
        GameObject item;
        if (_free.Count > 0)
        {
            item = _free[_free.Count - 1];
            _free.RemoveAt(_free.Count - 1);
        }
        else if (_used.Count < _capacity)
        {
            item = Object.Instantiate(_prefab);
        }
        else
        {
            Loan oldest = _used[0];
            _used.RemoveAt(0);
            item = oldest.Item;
            if (oldest.OnEvict != null)
            {
                oldest.OnEvict.OnItemEvicted(item);
            }
        }

        Loan loan = new Loan();
        loan.Item = item;
        loan.OnEvict = onEvict;
        loan.OnRecycle = onRecycle;
        _used.Add(loan);
        item.SetActive(true);
        return item;
    }

    /// <summary>
    /// False when the item is not out from this pool.
    /// </summary>
    public bool Recycle(GameObject item)
    {
        Loan loan = _used.Find(l => l.Item == item);
        if (loan == null)
        {
            return false;
        }

        _used.Remove(loan);
        item.SetActive(false);
        _free.Add(item);
        if (loan.OnRecycle != null)
        {
            loan.OnRecycle.OnItemRecycled(item);
        }
        return true;
    }
}
