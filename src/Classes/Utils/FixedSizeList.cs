using System.Collections.Generic;

namespace DalraTra.Classes.Utils
{
    /// <summary>
    /// Keeps at most capacity items; adding past that drops the oldest.
    /// </summary>
    public class FixedSizeList<T>
    {
        private readonly Queue<T> _items;
        private readonly int _capacity;

        public FixedSizeList(int capacity)
        {
            _capacity = capacity;
            _items = new Queue<T>(capacity > 0 ? capacity : 0);
        }

        public void Add(T item)
        {
            _items.Enqueue(item);
            while (_items.Count > _capacity)
            {
                _items.Dequeue();
            }
        }
    }
}
