/*
 * Holds a pair of item numbers as an unordered pair, stored smaller first, so that (3,7) and (7,3)
 * compare, sort and hash the same. The constructor and Set order the pair; the property setters do
 * not, which is what FixOrder is for.
 */
using System;

namespace BRASATEC.Data.MaxDiff.Abstractions {
    public class MaxDiffProhibition : IComparable<MaxDiffProhibition>, IEquatable<MaxDiffProhibition> {
        public MaxDiffProhibition() { }
        public MaxDiffProhibition(int firstItem, int secondItem) {
            Set(firstItem, secondItem);
        }
        public int FirstItem { get; set; }
        public int SecondItem { get; set; }
        /// <summary>
        /// Stores the min and then the max, e.g. Set(7, 3) gives FirstItem 3 and SecondItem 7.
        /// </summary>
        public void Set(int firstItem, int secondItem) {
            FirstItem = Math.Min(firstItem, secondItem);
            SecondItem = Math.Max(firstItem, secondItem);
        }

        /// <summary>
        /// Restores smaller-first order after the properties are assigned directly.
        /// </summary>
        public void FixOrder() {
            if (FirstItem > SecondItem) {
                int hold = FirstItem;
                FirstItem = SecondItem;
                SecondItem = hold;
            }
        }

        /// <summary>
        /// Sorts by FirstItem, then by SecondItem, so (2,9) comes before (3,4).
        /// </summary>
        public int CompareTo(MaxDiffProhibition other) {
            if (this.FirstItem < other.FirstItem) {
                return -1;
            } else if (this.FirstItem > other.FirstItem) {
                return 1;
            } else if (this.SecondItem < other.SecondItem) {
                return -1;
            } else if (this.SecondItem > other.SecondItem) {
                return 1;
            } else {
                return 0;
            }
        }

        public bool Equals(MaxDiffProhibition other) {
            return other != null && this.FirstItem == other.FirstItem && this.SecondItem == other.SecondItem;
        }

        public override bool Equals(object obj) {
            return this.Equals(obj as MaxDiffProhibition);
        }

        public override int GetHashCode() {
            // Multiplication binds tighter than XOR, so (1,2) hashes to 47 ^ 114 = 93.
            return this.FirstItem * 47 ^ this.SecondItem * 57;
        }
    }
}
