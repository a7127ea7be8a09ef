using System.Collections.Generic;

namespace BRASATEC.Shared.SpecializedCollections
{
    // Ever have a queue and wish you could circle back through the queue?
    // Now you can!
    public class CircularList<T> : List<T>
    {
        public CircularList() { }

        public CircularList(IEnumerable<T> collection) : base(collection) { }

        public int CurrentIndex { get; private set; }

        public bool IsFirst => CurrentIndex == 0;

        public bool IsLast => CurrentIndex == Count - 1;

        public T Current => this[CurrentIndex];

        // Set the current item to the next item in the list.
        public T Next()
        {
            // Wraps from the last item back to index 0; on an empty list the modulo by zero throws
            // DivideByZeroException.
            CurrentIndex = (CurrentIndex + 1) % Count;
            return this[CurrentIndex];
        }

        // Set the current item to the previous item in the list.
        public T Previous()
        {
            // Index 0 steps back to the last item, so repeated calls cycle through the list in
            // reverse.
            if (CurrentIndex == 0)
                CurrentIndex = Count - 1;
            else
                CurrentIndex -= 1;

            return this[CurrentIndex];
        }
    }
}
