/*
 * Extension methods over sequences, arrays, lists and sets: comparisons, index searches, range
 * adds, boolean mask selection, element-wise boolean logic, shuffling, recursive tree flattening
 * and duplicate checks. A few call each other: Truncate goes through Subset, the IList Remove goes
 * through the predicate IndexOf, and Map recurses into itself. Methods that need positions copy an
 * IEnumerable first with ToArray or ToList. Mask, And and Or throw a plain Exception when the
 * paired lengths differ.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BRASATEC.Extensions.Core
{
    [ExcludeFromCodeCoverage]
    public static class CollektionExtensions
	{
		// SOURCES:
		// https://stackoverflow.com/questions/51576542/is-shuffling-using-linq-truly-random
		// https://stackoverflow.com/questions/9937961/selectmany-functions-for-recursively-walking-a-tree
		#region Comparisons
		public static bool CompareTo<T>(this IEnumerable<T> a, IEnumerable<T> b)
		{
			// A null b gives false rather than throwing, but a null a still reaches SequenceEqual,
			// which throws.
			if (b == null) return false;
			return a.SequenceEqual(b);
		}

		public static bool CompareTo<T>(this IEnumerable<T> a, IEnumerable<T> b, IEqualityComparer<T> comparer)
		{
			if (b == null) return false;
			return a.SequenceEqual(b, comparer);
		}

		/// <summary>
		/// Dimension 0 is rows and dimension 1 is columns. A shape mismatch returns false before
		/// any element is read, and elements are compared with the Equals of a's element.
		/// </summary>
		public static bool CompareTo<T>(this T[,] a, T[,] b)
		{
			if (b == null) return false;
			var rowsLength = a.GetLength(0);
			if (rowsLength != b.GetLength(0))
				return false;

			var columnsLength = a.GetLength(1);
			if (columnsLength != b.GetLength(1))
				return false;

			for (var rowIterator = 0; rowIterator < rowsLength; rowIterator++)
			{
				for (var columnIterator = 0; columnIterator < columnsLength; columnIterator++)
				{
					if (!a[rowIterator, columnIterator].Equals(b[rowIterator, columnIterator]))
						return false;
				}
			}

			return true;
		}

        /// <summary>
        /// Returns true at the first element of b found in a, and an empty b gives false. Contains
        /// runs once per element of b, so a lazy a is enumerated again each time.
        /// </summary>
        public static bool ContainsAny<T>(this IEnumerable<T> a, params T[] b)
		{
			foreach (var element in b)
            {
				if (a.Contains(element))
					return true;
            }
			return false;
		}

        public static bool ContainsAny<T>(this IEnumerable<T> a, IEnumerable<T> b)
		{
			foreach (var element in b)
            {
				if (a.Contains(element))
					return true;
            }
			return false;
		}

        /// <summary>
        /// Copies the sequence to an array and returns the first matching position, or -1 when
        /// nothing matches.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> col, Func<T, bool> predicate)
        {
            return Array.FindIndex(col.ToArray(), t => predicate(t));
        }

        public static int LastIndexOf<T>(this IEnumerable<T> col, Func<T, bool> predicate)
        {
            return Array.FindLastIndex(col.ToArray(), t => predicate(t));
        }

        /// <summary>
        /// Deferred: the copy is made when enumeration starts. The predicate x &gt; 1 on [1,2,3]
        /// yields 1 and 2.
        /// </summary>
        public static IEnumerable<int> IndicesOf<T>(this IEnumerable<T> col, Func<T, bool> predicate)
        {
            var lst = col.ToList();
            for (var i = 0; i < lst.Count; ++i)
            {
                if (predicate(lst[i]))
                {
                    yield return i;
                }
            }
        }
		#endregion

		#region BCLExtensions

		// https://stackoverflow.com/questions/13464966/collection-was-modified-enumeration-operation-may-not-execute
		// Use IList Instead of IEnumerable
		// https://stackoverflow.com/questions/22069527/how-to-convert-one-type-of-list-to-ienumerable-as-linqs-argument
		// AddRange and IEnumerable was a tough combination for me, so I added IList, but we may also provide IEnumerable for each of them
		public static void AddRange<T>(this IList<T> lst, params T[] collection)
		{
			// Appends in order and keeps duplicates.
			foreach (var element in collection)
				lst.Add(element);
		}

		public static void AddRange<T>(this IList<T> lst, IEnumerable<T> collection)
		{
			foreach (var element in collection)
				lst.Add(element);
		}

		/// <summary>
		/// Elements already in the set are skipped silently, because HashSet.Add only returns false
		/// for them.
		/// </summary>
		public static void AddRange<T>(this HashSet<T> set, params T[] collection)
		{
			foreach (var element in collection)
				set.Add(element);
		}

		public static void AddRange<T>(this HashSet<T> set, IEnumerable<T> collection)
		{
			foreach (var element in collection)
				set.Add(element);
		}

		public static void AddRange<T>(this SortedSet<T> set, IEnumerable<T> collection)
		{
			foreach (var element in collection)
				set.Add(element);
		}

        /// <summary>
        /// A null collection is a no-op here, whereas List.AddRange throws on null.
        /// </summary>
        public static void AddAny<T>(this List<T> lst, IEnumerable<T> collection)
        {
            if (collection != null) lst.AddRange(collection);
        }

		/// <summary>
		/// Returns a new list and leaves x unchanged. A null y is rejected even when T allows null.
		/// </summary>
		public static IEnumerable<T> Concat<T>(this IEnumerable<T> x, T y)
		{
			if (x == null) throw new ArgumentNullException("x");
			if (y == null) throw new ArgumentNullException("y");

			var lst = x.ToList();
			lst.Add(y);
			return lst;
		}

		/// <summary>
		/// Copies x, then appends y: [1,2] and [2,3] give [1,2,2,3], and [1,2,3] with distinct.
		/// </summary>
		public static IEnumerable<T> Join<T>(this IEnumerable<T> x, IEnumerable<T> y, bool distinct = false)
		{
			if (x == null) throw new ArgumentNullException("x");
			if (y == null) throw new ArgumentNullException("y");

			var lst = x.ToList();
			lst.AddRange(y);

			if (distinct)
				return lst.Distinct();

			return lst;
		}

		/// <summary>
		/// Array.Copy throws when start plus length runs past the end of the array.
		/// </summary>
		public static T[] Subset<T>(this T[] array, int start, int length)
		{
            var result = new T[length];
            Array.Copy(array, start, result, 0, length);
            return result;
		}

        public static T[] Subset<T>(this T[] array, int start)
        {
            // A start equal to the length gives an empty array. A larger start makes the size
            // negative, and the allocation throws.
            var result = new T[array.Length - start];
            Array.Copy(array, start, result, 0, result.Length);
            return result;
        }

        public static T[] Truncate<T>(this T[] array, int length)
		{
            // A length beyond the array returns a full copy. For a 5-element array and length 3,
            // elements 0 to 2 are returned.
            return array.Subset(0, Math.Min(length, array.Length));
		}

		// https://stackoverflow.com/questions/13548891/transforming-a-jagged-array-of-boolean-values-into-a-one-dimensional-array
		// https://stackoverflow.com/questions/17418758/matrix-used-as-an-index-vector-in-matlab-vector-masking
		// It seems that "masking" has different meanings in different contexts, 
		// even just in CS, let alone different forms that may exist in MATLAB.
        // What I'm using here is this:
		// with [1,2,3,4,5,6,7,8,9,0] and [1,0,0,0,1,0,1,0,1,0] you would get [1,5,7,9]
		// in MATLAB/python numpy equivalent to: [1,2,3,4,5,6,7,8,9,0][[1,0,0,0,1,0,1,0,1,0]]
		public static T[] Mask<T>(this T[] array, bool[] mask)
		{
			if (array.Length != mask.Length)
				throw new Exception("The dimensions don't match");

            // Keeps the elements whose mask entry is true, in their original order.
            return array.Where((t, i) => mask[i]).ToArray();
        }

        public static T[][] Mask<T>(this T[][] matrix, bool[] mask)
        {
            // The mask selects whole rows, so its length is checked against the row count.
            if(matrix.RowCount() != mask.Length) 
			throw new Exception("The dimensions don't match");

            return matrix.Where((t, i) => mask[i]).ToArray();
        }

        // https://stackoverflow.com/questions/17418758/matrix-used-as-an-index-vector-in-matlab-vector-masking
        public static T[] Unmask<T>(this T[] array, bool[] mask)
		{
			// Reverses Mask: the result has the mask's length, true positions are filled from
			// array in order, and false positions hold default(T). Array [1,5] with mask
			// [true,false,true] gives [1,0,5]. Array needs at least as many elements as there are
			// true entries.
			var result = new T[mask.Length];
			var inner = 0;
			for (var outer = 0; outer < result.Length; outer++)
			{
				if (mask[outer])
				{
					result[outer] = array[inner];
					inner++;
				}
			}

			return result;
		}

		// https://msdn.microsoft.com/en-us/library/system.collections.generic.ienumerable.zip(v=vs.100).aspx
		// .NET Framework 4 and higher, .NET Core 1.0 and higher
		public static bool[] And(this bool[] first, bool[] second)
		{
			if (first.Length != second.Length)
				throw new Exception("The dimensions don't match");

			// Element-wise AND: [true,true] and [true,false] give [true,false].
			return first.Zip(second, (x, y) => x & y).ToArray();
		}

		// https://msdn.microsoft.com/en-us/library/system.collections.generic.ienumerable.zip(v=vs.100).aspx
		// .NET Framework 4 and higher, .NET Core 1.0 and higher
		public static bool[] Or(this bool[] first, bool[] second)
		{
			if (first.Length != second.Length)
				throw new Exception("The dimensions don't match");

			return first.Zip(second, (x, y) => x | y).ToArray();
		}

		// https://msdn.microsoft.com/en-us/library/system.linq.enumerable.aggregate(v=vs.110).aspx
		// https://msdn.microsoft.com/en-us/library/bb361179(v=vs.110).aspx
		public static int Xor(this IEnumerable<int> collection)
		{
			// Folds with XOR and no seed: [5,3] gives 6, and an empty sequence makes Aggregate
			// throw InvalidOperationException.
			return collection.Aggregate((acc, val) => acc ^ val);
		}

		public static T[] AsArray<T>(this IEnumerable<T> collection)
		{
			// An array input is returned as the same instance, so changes to the result reach the
			// source. Any other input is copied.
			if (collection is T[]) return collection as T[];
			return collection.ToArray();
		}

		public static List<T> AsList<T>(this IEnumerable<T> collection)
		{
			// A List input is returned as the same instance, and other inputs are copied.
			if (collection is List<T>) return collection as List<T>;
			return collection.ToList();
		}

		public static bool IsOneOf<T>(this T obj, params T[] array)
		{
			// Each comparison calls Equals on the array element, not on obj.
			foreach (var element in array)
				if (element.Equals(obj))
					return true;

			return false;
		}

		public static bool IsOneOf<T>(this T obj, IEnumerable<T> array)
		{
			foreach (var element in array)
				if (element.Equals(obj))
					return true;

			return false;
		}

		public static IEnumerable<T> Except<T>(this IEnumerable<T> source, params T[] exceptions)
		{
			// The cast to IEnumerable makes this call resolve to LINQ's Except instead of
			// recursing into this params overload. LINQ's Except also drops duplicate elements of
			// source.
			return source.Except(exceptions as IEnumerable<T>);
		}

		public static IEnumerable<T> ExceptAt<T>(this IEnumerable<T> source, int index)
		{
			// An index outside the sequence removes nothing.
			return source.Where((_, i) => i != index);
		}

		public static bool ContainsAll<T>(this IEnumerable<T> container, IEnumerable<T> lookup)
		{
			// True when every element of lookup occurs in container. An empty lookup gives true.
			return !lookup.Except(container).Any();
		}

		/// <summary>
		/// Shuffles in place with Fisher–Yates: from the last index down to 1, each position swaps
		/// with a random index in [0, i]. A new Random is created per call when none is passed.
		/// </summary>
		public static void Shuffle<T>(this IList<T> source, Random rand = null)
		{
			var _rand = rand ?? new Random();

			for (int i = source.Count - 1; i > 0; i--)
			{
				int j = _rand.Next(i + 1);
				var randomItem = source[j];
				var currentItem = source[i];
				source[i] = randomItem;
				source[j] = currentItem;
			}
		}

		public static IEnumerable<TSource> Map<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> selectorFunction, Func<TSource, IEnumerable<TSource>> getChildrenFunction)
		{
			// Builds a depth-first, pre-order list: each selected element is followed by its
			// selected descendants. Children of an element that fails the selector are never
			// visited.
			var lst = new List<TSource>();

			foreach (var element in source.Where(selectorFunction))
			{
				lst.Add(element);
				lst.AddRange(getChildrenFunction(element).Map(selectorFunction, getChildrenFunction));
			}

			return lst;
		}

		/// <summary>
		/// MoveDown on the last index and MoveUp on index 0 make Swap read an index outside the
		/// list.
		/// </summary>
		public static void MoveDown<T>(this IList<T> list, int index) { list.Swap(index, index + 1); }
		public static void MoveUp<T>(this IList<T> list, int index) { list.Swap(index, index - 1); }
		public static void Swap<T>(this IList<T> list, int index1, int index2) { var item2 = list[index2]; var item1 = list[index1]; list[index1] = item2; list[index2] = item1; }
		public static void Swap<T>(this ObservableCollection<T> observableCollection, int index1, int index2) { var item2 = observableCollection[index2]; var item1 = observableCollection[index1]; observableCollection[index1] = item2; observableCollection[index2] = item1; }

		/// <summary>
		/// Appends count items, so zero or a negative count adds nothing. For reference types,
		/// every slot holds the same reference.
		/// </summary>
		public static void Fill<T>(this IList<T> list, T value, int count)
		{
			for (var i = 0; i < count; i++)
				list.Add(value);
		}

		// https://stackoverflow.com/questions/18547354/c-sharp-linq-find-duplicates-in-list
		public static bool HasDuplicates<T>(this IEnumerable<T> collection)
        {
			// Uses the default equality comparer for T.
			return collection.HasDuplicates(EqualityComparer<T>.Default);
        }

		public static bool HasDuplicates<T>(this IEnumerable<T> collection, IEqualityComparer<T> comparer)
		{
			if (collection == null) throw new ArgumentNullException("subjects");
			if (comparer == null) throw new ArgumentNullException("comparer");

			// The loop stops at the first element that the set already holds, so the rest of the
			// sequence is not read.
			var set = new HashSet<T>(comparer);
			foreach (var subject in collection)
				if (!set.Add(subject))
					return true;

			return false;
		}

		// https://stackoverflow.com/questions/22579577/remove-from-list-using-linq-lambda-expression
		public static void Remove<T>(this IList<T> list, Func<T, bool> predicate)
        {
			// Finds the match through the predicate IndexOf above, which copies the list. Only the
			// first match is removed.
			var index = list.IndexOf(predicate);
			if (index >= 0)
				list.RemoveAt(index);
        }

		public static TValue MaxOrDefault<TSource, TValue>(this IEnumerable<TSource> collection, Func<TSource, TValue> selectorFunction) 
		{
			// A null or empty collection gives default(TValue), such as 0 for int. Otherwise the
			// largest selected value is returned.
			if(collection == null || !collection.Any())
				return default(TValue);

			return collection.Max(selectorFunction);
		}
		#endregion
	}
}
