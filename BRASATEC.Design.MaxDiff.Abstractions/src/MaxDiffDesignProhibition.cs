/*
 * Represents a prohibited pair of item numbers, stored smaller first so that (5, 2) and (2, 5)
 * become the same pair. Sorting orders pairs by first item, then by second.
 */
using System;

namespace BRASATEC.Design.MaxDiff.Abstractions
{
    public class MaxDiffDesignProhibition : IComparable<MaxDiffDesignProhibition>, IEquatable<MaxDiffDesignProhibition>
    {
        /// <summary>
        /// Both items stay zero here, and the property setters do not reorder, so callers that
        /// assign the items directly may need FixOrder.
        /// </summary>
        public MaxDiffDesignProhibition() { }

        public MaxDiffDesignProhibition(int firstItem, int secondItem)
        {
            Set(firstItem, secondItem);
        }

        public int FirstItem { get; set; }
        public int SecondItem { get; set; }

        /// <summary>
        /// Normalises the order: Set(7, 3) stores FirstItem 3 and SecondItem 7.
        /// </summary>
        public void Set(int firstItem, int secondItem)
        {
            FirstItem = Math.Min(firstItem, secondItem);
            SecondItem = Math.Max(firstItem, secondItem);
        }

        /// <summary>
        /// Swaps the two items if they were assigned reversed. Until it runs, Equals and CompareTo
        /// treat (7, 3) and (3, 7) as different pairs.
        /// </summary>
        public void FixOrder()
        {
            if (FirstItem > SecondItem)
            {
                var oldFirst = FirstItem;
                var oldSecond = SecondItem;
                SecondItem = oldFirst;
                FirstItem = oldSecond;
            }
        }

        public int CompareTo(MaxDiffDesignProhibition other)
        {
            if (FirstItem < other.FirstItem) return -1;
            if (FirstItem > other.FirstItem) return 1;
            
            if (SecondItem < other.SecondItem) return -1;
            if (SecondItem > other.SecondItem) return 1;
            
            return 0;
        }

        public bool Equals(MaxDiffDesignProhibition other)
        {
            return other != null && FirstItem == other.FirstItem && SecondItem == other.SecondItem;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MaxDiffDesignProhibition);
        }

        /// <summary>
        /// Equal pairs give equal hashes, and unchecked lets the arithmetic wrap on overflow.
        /// Changing an item after the pair is put in a hashed collection leaves it under its old
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 17;
                hash = hash * 31 + FirstItem;
                hash = hash * 31 + SecondItem;
                return hash;
            }
        }
    }
}
