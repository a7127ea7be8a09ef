using System;
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Extensions of List object.
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// Shuffles elements in the list
        /// </summary>
        /// <param name="lst"></param>
        public static void Shuffle<T>(this List<T> lst, Random r = null)
        {
            // A new unseeded Random per call can repeat orderings when called in quick succession;
            // pass r for repeatable results.
            r = r ?? new Random();
            for (var i = lst.Count - 1; i > 0; --i)
            {
                var j = r.Next(i + 1);
                // Swaps position i with a random j in 0..i, the Fisher-Yates shuffle.
                lst.Swap(i, j);
            }
        }

        /// <summary>
        /// Moves an element in the list one step backward, ie. towards the back of the list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="lst"></param>
        /// <param name="lIndex"></param>
        public static void MoveDown<T>(this List<T> lst, int lIndex)
        {
            // Throws ArgumentOutOfRangeException when lIndex is the last element.
            lst.Swap(lIndex, lIndex + 1);
        }

        /// <summary>
        /// Moves an element in the list one step forward, ie. towards the start of the list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="lst"></param>
        /// <param name="lIndex"></param>
        public static void MoveUp<T>(this List<T> lst, int lIndex)
        {
            // Throws ArgumentOutOfRangeException when lIndex is 0.
            lst.Swap(lIndex, lIndex - 1);
        }

        /// <summary>
        /// Swaps two elements in the list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="lst"></param>
        /// <param name="lIndex1"></param>
        /// <param name="lIndex2"></param>
        public static void Swap<T>(this List<T> lst, int lIndex1, int lIndex2)
        {
            var tmp = lst[lIndex2];
            lst[lIndex2] = lst[lIndex1];
            lst[lIndex1] = tmp;
        }

        /// <summary>
        /// Clones the list
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static List<string> Clone(this List<string> lst)
        {
            // Shallow copy; strings are immutable, so the new list is independent of the original.
            return new List<string>(lst);
        }

        /// <summary>
        /// Fills the list with the specified value
        /// </summary>
        /// <param name="lst"></param>
        /// <param name="value"></param>
        /// <param name="iCount"></param>
        public static void Fill<T>(this List<T> lst, T value, int iCount = 0)
        {
            // A count of 0 means fill up to the current capacity, e.g. a list created with
            // capacity 10 gains 10 items; an empty default list gains none.
            iCount = iCount == 0 ? lst.Capacity : iCount;
            for (var i = 0; i < iCount; i++)
            {
                // Items are added after any existing ones, not overwriting them.
                lst.Add(value);
            }
        }

        /// <summary>
        /// Sorts a list according to the given ESortOrder
        /// </summary>
        /// <param name="lst">List to Sort</param>
        /// <param name="enumOrder">How the list should be sorted</param>
        public static void Sort(this List<int> lst, ESortOrder.Enum enumOrder)
        {
            if (enumOrder == ESortOrder.Enum.ASCENDING)
                lst.Sort();
            else
                lst.Sort((x, y) => -x.CompareTo(y));
        }
    }
}
