using System;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    partial class ComparableIListTimSort<T> : TimSortBase<IList<T>, T> where T : IComparable<T>
    {
        /// <summary>
        /// Only Sort creates instances, and only for ranges of 32 or more elements; the run stack
        /// and merge buffer state lives in the base.
        /// </summary>
        private ComparableIListTimSort(IList<T> array)
            : base(array, array.Count)
        {
        }

        /// <summary>
        /// Sorts the whole list in place by CompareTo. The sort is stable, so equal elements keep
        /// their relative order.
        /// </summary>
        public static void Sort(IList<T> array)
        {
            Sort(array, 0, array.Count);
        }

        internal static void SortAll(IList<T> array)
        {
            Sort(array);
        }

        internal static void SortRange(IList<T> array, int lo, int hi)
        {
            Sort(array, lo, hi);
        }

        public static void Sort(IList<T> array, int lo, int hi)
        {
            // The range is [lo, hi) with hi exclusive, and it is validated against the count
            // before any element is read.
            CheckRange(array.Count, lo, hi);

            int nRemaining = hi - lo;
            if (nRemaining < 2)
            {
                return;  // Arrays of size 0 and 1 are always sorted
            }

            // If array is small, do a "mini-TimSort" with no merges
            if (nRemaining < 32)
            {
                // Below 32 elements, merging costs more than it saves. The leading run is found,
                // reversed first if strictly descending, and the rest is binary-inserted after it.
                int initRunLen = CountRunAndMakeAscending(array, lo, hi);
                BinarySort(array, lo, hi, lo + initRunLen);
                return;
            }

            ComparableIListTimSort<T> ts = new ComparableIListTimSort<T>(array);
            int minRun = GetMinimumRunLength(nRemaining);
            do
            {
                // Identify next run
                int runLen = CountRunAndMakeAscending(array, lo, hi);

                // If run is short, extend to min(minRun, nRemaining)
                if (runLen < minRun)
                {
                    // With minRun 20, 5 elements left and a natural run of 3, force is 5, so the
                    // tail becomes one short run and never passes hi.
                    int force = nRemaining <= minRun ? nRemaining : minRun;
                    // The first runLen elements are already ascending, so insertion starts at lo +
                    // runLen.
                    BinarySort(array, lo, lo + force, lo + runLen);
                    runLen = force;
                }

                // Push run onto pending-run stack, and maybe merge
                ts.PushRun(lo, runLen);
                // Merging after every push keeps the pending-run stack short; MergeForceCollapse
                // folds whatever is left at the end.
                ts.MergeCollapse();

                // Advance to find next run
                lo += runLen;
                // runLen never exceeds nRemaining, so the loop ends exactly at zero.
                nRemaining -= runLen;
            } while (nRemaining != 0);

            // Merge all remaining runs to complete sort
            ts.MergeForceCollapse();
        }

        /// <summary>
        /// Sorts the specified portion of the specified array using a binary
        /// insertion sort.  This is the best method for sorting small numbers
        /// of elements.  It requires O(n log n) compares, but O(n^2) data
        /// movement (worst case).
        /// 
        /// If the initial part of the specified range is already sorted,
        /// this method can take advantage of it: the method assumes that the
        /// elements from index {@code lo}, inclusive, to {@code start},
        /// exclusive are already sorted.
        /// </summary>
        /// <param name="array">The array in which a range is to be sorted.</param>
        /// <param name="lo">The index of the first element in the range to be sorted.</param>
        /// <param name="hi">The index after the last element in the range to be sorted.</param>
        /// <param name="start">The index of the first element in the range that is not already known to be sorted.</param>
        private static void BinarySort(IList<T> array, int lo, int hi, int start)
        {
            IList<T> temp = array;
            // A single element is sorted by itself, so insertion starts with the second one.
            if (start == lo)
                start++;
            for (; start < hi; start++)
            {
                T pivot = temp[start];

                // Set left (and right) to the index where temp[start] (pivot) belongs
                int left = lo;
                int right = start;
                /*
                 * Invariants:
                 *   pivot >= all in [lo, left).
                 *   pivot <  all in [right, start).
                 */
                while (left < right)
                {
                    // + binds tighter than >>, so this is (left + right) / 2.
                    int mid = left + right >> 1;
                    // Only strictly larger elements move right, so pivot lands after any equal
                    // ones.
                    if (pivot.CompareTo(temp[mid]) < 0)
                        right = mid;
                    else
                        left = mid + 1;
                }

                /*
                 * The invariants still hold: pivot >= all in [lo, left) and
                 * pivot < all in [left, start), so pivot belongs at left.  Note
                 * that if there are elements equal to pivot, left points to the
                 * first slot after them -- that's why this sort is stable.
                 * Slide elements over to make room for pivot.
                 */
                int n = start - left;
                // Two-element shifts are unrolled. n is 0 when pivot already belongs at start, and
                // the copy then does nothing.
                switch (n)
                {
                    case 2: temp[left + 2] = temp[left + 1]; temp[left + 1] = temp[left]; break;
                    case 1: temp[left + 1] = temp[left]; break;
                    default: IndexedCopyRange(temp, left, left + 1, n); break;
                }
                temp[left] = pivot;
            }
        }

        /// <summary>
        /// Returns the length of the run starting at lo, at least 1. A descending run is reversed
        /// in place, so the caller always sees ascending order.
        /// </summary>
        private static int CountRunAndMakeAscending(IList<T> array, int lo, int hi)
        {
            IList<T> temp = array;
            int runHi = lo + 1;
            if (runHi == hi)
            {
                return 1;
            }

            // Find end of run, and reverse range if descending
            if (temp[runHi++].CompareTo(temp[lo]) < 0)
            { // Descending
                // Descending must be strict, because reversing equal neighbours would swap them
                // and break stability.
                while (runHi < hi && temp[runHi].CompareTo(temp[runHi - 1]) < 0)
                    runHi++;
                IndexedReverseRange(temp, lo, runHi);
            }
            else
            {                              // Ascending
                // Ascending accepts equal neighbours, since they are already in stable order.
                while (runHi < hi && temp[runHi].CompareTo(temp[runHi - 1]) >= 0)
                    runHi++;
            }

            return runHi - lo;
        }

        private static void IndexedCopyRange(IList<T> buffer, int srcIndex, int dstIndex, int length)
        {
            // A rightward move copies from the top down so no source element is overwritten before
            // it is read. For example, src 0, dst 1, length 3 copies 2→3, then 1→2, then 0→1.
            if(dstIndex > srcIndex)
            {
                srcIndex += length - 1;
                dstIndex += length - 1;
                while (length-- > 0)
                    buffer[dstIndex--] = buffer[srcIndex--];
            }
            else
            {
                while (length-- > 0)
                    buffer[dstIndex++] = buffer[srcIndex++];
            }
        }

        private static void IndexedCopyRange(T[] src, int srcIndex, IList<T> dst, int dstIndex, int length)
        {
            T[] temp = src;
            while (length-- > 0)
                dst[dstIndex++] = temp[srcIndex++];
        }

        private static void IndexedCopyRange(IList<T> src, int srcIndex, T[] dst, int dstIndex, int length)
        {
            T[] temp = dst;
            while (length-- > 0)
                temp[dstIndex++] = src[srcIndex++];
        }

        /// <summary>
        /// hi is exclusive, hence the decrement before swapping.
        /// </summary>
        private static void IndexedReverseRange(IList<T> array, int lo, int hi)
        {
            IList<T> temp = array;
            hi--;

            while (lo < hi)
            {
                T tmp = temp[lo];
                temp[lo++] = temp[hi];
                temp[hi--] = tmp;
            }
        }

        /// <summary>
        /// Merges the two runs at stack indices i and i+1.  Run i must be
        /// the penultimate or antepenultimate run on the stack.  In other words,
        /// i must be equal to stackSize-2 or stackSize-3.
        /// </summary>
        /// <param name="runIndex">Index of the first of the two runs to merge.</param>
        protected override void MergeAt(int runIndex)
        {
            int base1 = _runBase[runIndex];
            int len1 = _runLength[runIndex];
            int base2 = _runBase[runIndex + 1];
            int len2 = _runLength[runIndex + 1];

            _runLength[runIndex] = len1 + len2; // Record the length of the combined runs
            // When the merged runs are the third- and second-last, the last run slides down into
            // slot i+1 so the stack stays contiguous.
            if (runIndex == _stackSize - 3)
            {
                _runBase[runIndex + 1] = _runBase[runIndex + 2];
                _runLength[runIndex + 1] = _runLength[runIndex + 2];
            }
            _stackSize--;

            /*
             * Find where the first element of run2 goes in run1. Prior elements
             * in run1 can be ignored (because they're already in place).
             */
            int k = GallopRight(_array[base2], _array, base1, len1, 0);
            // Run1 elements not greater than run2's first are already in their final place; equal
            // ones stay in front, which keeps the merge stable.
            base1 += k;
            len1 -= k;
            // If all of run1 precedes run2, the two runs are already in order.
            if (len1 == 0)
                return;

            /*
             * Find where the last element of run1 goes in run2. Subsequent elements
             * in run2 can be ignored (because they're already in place).
             */
            len2 = GallopLeft(_array[base1 + len1 - 1], _array, base2, len2, len2 - 1);
            // Only run2 elements smaller than run1's last element need to move; the rest stay put.
            if(len2 == 0)
                return;

            /*
             * Merge remaining runs, using tmp array with min(len1, len2) elements
             */
            if(len1 <= len2)
            {
                MergeLo(base1, len1, base2, len2);
            }
            else
            {
                MergeHi(base1, len1, base2, len2);
            }                
            
        }

        /// <summary>
        /// Returns the index of the leftmost value in the range [left, right).
        /// 
        /// The range must be non-empty.
        /// </summary>
        /// <param name="key">The value to be searched for in the range.</param>
        /// <param name="array">The array to be searched.</param>
        /// <param name="lo">The index of the first element in the range.</param>
        /// <param name="length">The length of the range; must be &gt; 0.</param>
        /// <param name="hint">The index at which to begin the search, 0 &lt;= hint &lt; length</param>
        internal static int GallopLeft(T key, IList<T> array, int lo, int length, int hint)
        {
            // Returns the leftmost insertion point, which is the number of range elements strictly
            // less than key.
            IList<T> temp = array;
            int lastOfs = 0;
            int ofs = 1;
            if (key.CompareTo(temp[lo + hint]) > 0)
            {
                // key > temp[hint]; gallop right to find lastOfs < key <= temp[hint + ofs]
                int maxOfs = length - hint;
                while (ofs < maxOfs && key.CompareTo(temp[lo + hint + ofs]) > 0)
                {
                    lastOfs = ofs;
                    // Offsets grow 1, 3, 7, 15, ..., so the bracket is found in a logarithmic
                    // number of compares from hint.
                    ofs = (ofs << 1) + 1;
                    if (ofs <= 0)   // int overflow, also allows clean negation
                        ofs = maxOfs;
                }
                if (ofs > maxOfs)
                    ofs = maxOfs;

                // Make offsets relative to lo
                lastOfs += hint;
                ofs += hint;
            }
            else {
                // key <= temp[hint]; gallop left to find lastOfs < key <= temp[hint - ofs]
                int maxOfs = hint + 1;
                while (ofs < maxOfs && key.CompareTo(temp[lo + hint - ofs]) <= 0)
                {
                    lastOfs = ofs;
                    ofs = (ofs << 1) + 1;
                    if (ofs <= 0)   // int overflow, also allows clean negation
                        ofs = maxOfs;
                }
                if (ofs > maxOfs)
                    ofs = maxOfs;

                // Make offsets relative to lo
                int tmp = lastOfs;
                // Leftward offsets count backwards from hint. These lines make them forward
                // offsets, swapped so that lastOfs < ofs.
                lastOfs = hint - ofs;
                ofs = hint - tmp;
            }

            /*
             * Now temp[lo + lastOfs] < key <= temp[lo + ofs], so key belongs somewhere
             * to the right of lastOfs but no farther right than ofs. Do a binary
             * search in (lastOfs, ofs] to find the insert position of key.
             */
            lastOfs++;
            while (lastOfs < ofs)
            {
                // Computes lastOfs + (ofs - lastOfs) / 2, which cannot overflow the way (lastOfs +
                // ofs) / 2 could.
                int m = lastOfs + (ofs - lastOfs >> 1);

                if (key.CompareTo(temp[lo + m]) > 0)
                {
                    lastOfs = m + 1; // key > temp[m]
                }
                else
                {
                    ofs = m; // key <= temp[m]
                }
            }
            return ofs;
        }

        /// <summary>
        /// Like GallopLeft, except that if the range contains an element equal to
        /// key, GallopRight returns the index after the rightmost element == key.
        /// 
        /// The range must be non-empty.
        /// </summary>
        /// <param name="key">The value to be searched for in the range.</param>
        /// <param name="array">The array to be searched.</param>
        /// <param name="lo">The index of the first element in the range.</param>
        /// <param name="length">The length of the range; must be &gt; 0.</param>
        /// <param name="hint">The index at which to begin the search, 0 &lt;= hint &lt; length</param>
        internal static int GallopRight(T key, IList<T> array, int lo, int length, int hint)
        {
            // Returns the position after the last element equal to key. For key 5 in [1,5,5,7]
            // this is 3, where GallopLeft gives 1.
            IList<T> temp = array;
            int lastOfs = 0;
            int ofs = 1;
            if (key.CompareTo(temp[lo + hint]) < 0)
            {
                // key < temp[hint]; gallop left to find lastOfs < key < temp[hint - ofs]
                int maxOfs = hint + 1;
                while (ofs < maxOfs && key.CompareTo(temp[lo + hint - ofs]) < 0)
                {
                    lastOfs = ofs;
                    ofs = (ofs << 1) + 1;
                    if (ofs <= 0)   // int overflow, also allows clean negation
                        ofs = maxOfs;
                }
                if (ofs > maxOfs)
                    ofs = maxOfs;

                // Make offsets relative to lo
                int tmp = lastOfs;
                lastOfs = hint - ofs;
                ofs = hint - tmp;
            }
            else { // key >= temp[hint]
                // gallop right to find lastOfs <= key < temp[hint + ofs]
                int maxOfs = length - hint;
                while (ofs < maxOfs && key.CompareTo(temp[lo + hint + ofs]) >= 0)
                {
                    lastOfs = ofs;
                    ofs = (ofs << 1) + 1;
                    if (ofs <= 0)   // int overflow, also allows clean negation
                        ofs = maxOfs;
                }
                if (ofs > maxOfs)
                    ofs = maxOfs;

                // Make offsets relative to lo
                lastOfs += hint;
                ofs += hint;
            }

            /*
             * Now temp[lo + lastOfs] <= key < temp[lo + ofs], so key belongs somewhere
             * to the right of lastOfs but no farther right than ofs. Do a binary
             * search in (lastOfs, ofs] to find the insert position of key.
             */
            lastOfs++;
            while (lastOfs < ofs)
            {
                int m = lastOfs + (ofs - lastOfs >> 1);

                if (key.CompareTo(temp[lo + m]) < 0)
                {
                    ofs = m; // key < temp[m]
                }
                else
                {
                    lastOfs = m + 1; // key >= temp[m]
                }
            }

            return ofs;
        }

        /// <summary>
        /// Merges two adjacent runs in place, in a stable fashion.  The first
        /// element of the first run must be greater than the first element of the
        /// second run (assumes run1.first.CompareTo(run2.first) > 0).
        /// 
        /// For performance this method should be called only when len1 &lt;= len2;
        /// its twin, MergeHi should be called if len1 &gt;= len2.
        /// </summary>
        /// <param name="base1">Index of first element in first run to be merged.</param>
        /// <param name="len1">Length of first run to be merged (must be &gt; 0).</param>
        /// <param name="base2">Index of first element in second run to be merged.</param>
        /// <param name="len2">Length of second run to be merged (must be &gt; 0).</param>
        private void MergeLo(int base1, int len1, int base2, int len2)
        {            
            IList<T> array = _array;
            // Only run1 is buffered. dest always stays behind cursor2, so run2 elements are never
            // overwritten before they are read.
            T[] tmp = EnsureCapacity(len1);
            T[] array1 = tmp;
            IList<T> array2 = array;
            IndexedCopyRange(array2, base1, array1, 0, len1); // Copy 1st run into temp array. Allows comparisons in this array to save a lookup in the main array.
            int cursor_temp = 0;
            int cursor2 = base2; // Indexes of first and second runs
            int dest = base1; // Points to the next slot to receive a copy

            // This relies on the caller's gallops, which make run2's first element smaller than
            // run1's first.
            array2[dest++] = array2[cursor2++]; // Move first element of second run and deal with degenerate cases
            if (--len2 == 0)
            {
                IndexedCopyRange(array1, cursor_temp, array2, dest, len1);
                return;
            }
            // The last run1 element is larger than every remaining run2 element, so run2 shifts
            // left and that element goes last.
            if (len1 == 1)
            {
                IndexedCopyRange(array2, cursor2, dest, len2); // Last element of run 1 to end of merge
                array2[dest + len2] = array1[cursor_temp]; // Copy end of 1st run to end of merge
                return;
            }

            int minGallop = _minGallop;
            bool done = false;
            while (true)
            {
                /*
                 * First loop:
                 * Do the complete merge, but keep track of whether we're
                 * "galloping" (one run consistently winning) or not.
                 */
                int count1 = 0; // winning number of the 1st run
                int count2 = 0; // winning number of the 2nd run
                do {
                    // Ties take from run1, which keeps the merge stable.
                    if (array2[cursor2].CompareTo(array1[cursor_temp]) < 0)
                    {
                        array2[dest++] = array2[cursor2++];
                        count2++;
                        count1 = 0;
                        if (--len2 == 0)
                        {
                            done = true;
                            break;
                        }
                    }
                    else {
                        array2[dest++] = array1[cursor_temp++];
                        count1++;
                        count2 = 0;
                        // Stop at 1 rather than 0, because the last run1 element always belongs at
                        // the very end.
                        if (--len1 == 1)
                        {
                            done = true;
                            break;
                        }
                    }
                } while ((count1 | count2) < minGallop);
                if (done)
                    break;

                /*
                 * According to experiments, galloping starts to win at 7 in a row,
                 * the below loop is an adaptive algorithm
                 */
                do {
                    count1 = ComparableArrayTimSort<T>.GallopRight(array2[cursor2], tmp, cursor_temp, len1, 0);
                    // These count1 buffered elements are not greater than run2's next element, so
                    // they move as one block.
                    if (count1 != 0)
                    {
                        IndexedCopyRange(array1, cursor_temp, array2, dest, count1);
                        dest += count1;
                        cursor_temp += count1;
                        len1 -= count1;
                        if (len1 <= 1)
                        { // len1 == 1 || len1 == 0
                            done = true;
                            break;
                        }
                    }
                    array2[dest++] = array2[cursor2++];
                    if (--len2 == 0)
                    {
                        done = true;
                        break;
                    }

                    // This counts the run2 elements strictly smaller than run1's next element,
                    // which then move as one block.
                    count2 = GallopLeft(array1[cursor_temp], array, cursor2, len2, 0);
                    if (count2 != 0)
                    {
                        IndexedCopyRange(array2, cursor2, dest, count2);
                        dest += count2;
                        cursor2 += count2;
                        len2 -= count2;
                        if (len2 == 0)
                        {
                            done = true;
                            break;
                        }
                    }
                    array2[dest++] = array1[cursor_temp++];
                    if (--len1 == 1)
                    {
                        done = true;
                        break;
                    }
                    // Each galloping pass lowers the threshold, so galloping is easier to re-enter
                    // while it keeps paying off.
                    --minGallop;
                } while (count1 >= 7 || count2 >= 7);
                if (done)
                    break;

                if (minGallop < 0)
                    minGallop = 0;
                // Leaving gallop mode raises the threshold by 2 as a penalty, after clamping it at
                // 0.
                minGallop += 2;
            }

            // The threshold carries over to the next merge and is never below 1.
            _minGallop = minGallop < 1 ? 1 : minGallop;

            // One remaining run1 element goes after run2's tail. Otherwise run2 is exhausted and
            // the buffered run1 elements fill the end.
            if (len1 == 1)
            {
                IndexedCopyRange(array2, cursor2, dest, len2);
                array2[dest + len2] = array1[cursor_temp];
                return;
            }
            else if(len1 != 0)
            {
                IndexedCopyRange(array1, cursor_temp, array2, dest, len1);
            }
        }      
    }
}
