/*
 * Wraps a BlockingCollection so a producer replaces any waiting item with the newest one and a
 * consumer blocks in Take until an item arrives.
 */
using System.Collections.Concurrent;

namespace Service.CommonConstants
{
    public class SingleElementQueue<T>
    {
        private readonly BlockingCollection<T> queue;

        public SingleElementQueue()
        {
            queue = new BlockingCollection<T>();
        }

        public void Add(T item)
        {
            // Draining first means an item the consumer has not yet taken is dropped, not queued
            // behind the new one.
            Clear();
            queue.Add(item);
        }

        public void Clear()
        {
            while (queue.Count > 0)
            {
                T item;
                queue.TryTake(out item);
            }
        }

        public T Take()
        {
            return queue.Take();
        }
    }
}
