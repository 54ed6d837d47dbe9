using System.Collections.Generic;

namespace EB.Collections
{
    /// <summary>
    /// A stack that can also be read and pruned by index; index 0 is the oldest entry.
    /// </summary>
    public class Stack<T>
    {
        public int Count
        {
            get
            {
                return this._items.Count;
            }
        }

        public T this[int index]
        {
            get
            {
                return this._items[index];
            }
        }

        public void Push(T item)
        {
            this._items.Add(item);
        }

        public void RemoveAt(int index)
        {
            this._items.RemoveAt(index);
        }

        public void Clear()
        {
            this._items.Clear();
        }

        private List<T> _items = new List<T>();
    }
}
