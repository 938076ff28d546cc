/*
 * Objects made once and handed out again: Acquire gives the next object not yet handed out since
 * the last Reset, making a new one through the factory when all are out; Reset makes every object
 * the pool has made available again, in the order they were made.
 */
using System;
using System.Collections.Generic;

namespace Caching
{
    public class ObjectPool<T>
    {
        private readonly Func<T> factory;
        private readonly List<T> items = new List<T>();
        private int next;

        public ObjectPool(Func<T> factory)
        {
            this.factory = factory;
        }

        public T Acquire()
        {
            if (next == items.Count)
            {
                items.Add(factory());
            }
            return items[next++];
        }

        public void Reset()
        {
            next = 0;
        }
    }
}
