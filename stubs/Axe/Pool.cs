// Replacement for the Axe library's Pool: reuses preallocated objects.
using System;

namespace com.obmefen.axe
{
    /// <summary>
    /// Holds the items array filled by the factory. alloc takes one out; when none is left it
    /// makes a new one with the factory, so callers always get an object that nobody else holds.
    /// free puts an item back while there is room.
    /// </summary>
    public class Pool<T>
    {
        private T[] items;
        private Func<T> factory;
        private int count;

        public Pool(T[] items, Func<T> factory)
        {
            this.items = items;
            this.factory = factory;
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = factory();
            }
            count = items.Length;
        }

        public T alloc()
        {
            if (count == 0)
            {
                return factory();
            }
            count--;
            T item = items[count];
            items[count] = default(T);
            return item;
        }

        public void free(T item)
        {
            if (count < items.Length)
            {
                items[count] = item;
                count++;
            }
        }
    }
}
