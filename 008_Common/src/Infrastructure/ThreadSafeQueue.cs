/*
 * First-in, first-out queue of IQueueItem guarded by one lock, which rejects an item whose Id
 * matches one already queued. Peek and Dequeue return null on an empty queue instead of throwing.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Infrastructure.Interfaces;

namespace Common.Infrastructure
{
    public class ThreadSafeQueue
    {
        private readonly Queue<IQueueItem> _queue;
        private readonly object _syncObject;

        public ThreadSafeQueue()
        {
            _queue = new Queue<IQueueItem>();
            _syncObject = new object();
        }

        public virtual int Count => _queue.Count;

        public virtual void Enqueue(IQueueItem item)
        {
            lock (_syncObject)
            {
                // Because duplicates never get in, at most one item can match: enqueuing A with Id
                // 5 and then B with Id 5 leaves only A.
                var existingItem = _queue.SingleOrDefault(x => x.Id == item.Id);
                if (existingItem == null)
                {
                    _queue.Enqueue(item);
                }
            }
        }

        public IQueueItem Dequeue()
        {
            IQueueItem item = null;
            lock (_syncObject)
            {
                if (_queue.Any())
                {
                    item = _queue.Dequeue();
                }
            }

            return item;
        }

        public IQueueItem Peek()
        {
            IQueueItem item = null;
            lock (_syncObject)
            {
                if (_queue.Any())
                {
                    item = _queue.Peek();
                }
            }

            return item;
        }

        public void Clear()
        {
            lock (_syncObject)
            {
                if (_queue.Any())
                {
                    _queue.Clear();
                }
            }
        }
    }
}
