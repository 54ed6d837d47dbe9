using System;
using System.Collections.Generic;

namespace EB
{
    /// <summary>
    /// Keeps recycled objects for reuse; Use hands out a recycled one, or a new one from the
    /// create function when none is left.
    /// </summary>
    public class Pool<T>
    {
        public Pool(int capacity, Func<T> create)
        {
            this._free = new List<T>(capacity);
            this._create = create;
        }

        public T Use()
        {
            if (this._free.Count == 0)
            {
                return this._create();
            }

            T item = this._free[this._free.Count - 1];
            this._free.RemoveAt(this._free.Count - 1);
            return item;
        }

        public void Recycle(T item)
        {
            this._free.Add(item);
        }

        private List<T> _free;
        private Func<T> _create;
    }
}
