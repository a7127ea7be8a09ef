/*
 * Queue that drops its oldest items before each Enqueue so Count stays within Limit. Calls made
 * through a Queue<T> reference use the base Enqueue and skip this check.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Shared.SpecializedCollections
{
    [ExcludeFromCodeCoverage]
    public class LimitedQueue<T> : Queue<T>
    {
        public LimitedQueue(int limit) : base(limit)
        {
            Limit = limit;
        }

        public int Limit { get; }

        public new void Enqueue(T item)
        {
            while (Count >= Limit)
                Dequeue();
            base.Enqueue(item);
        }
    }
}
