using System;
using System.Text;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Helpers that grow, shrink and reorder plain arrays; the ref overloads replace the caller's
    /// array with a resized copy.
    /// </summary>
    public static class ArrayExtensions
    {
        /// <summary>
        /// Writes a 2D array as nested brackets, e.g. a 2x2 of 1,2,3,4 gives "[[1,2],[3,4]]"; a
        /// zero-row array gives "[]".
        /// </summary>
        public static string ToHumanReadableString<T>(this T[,] array, Func<T, string> applicator)
        {
            var arrayBuilder = new StringBuilder("[");
            // The separator starts empty and becomes a comma after the first row, so no leading
            // comma is written.
            var outerComma = "";
            for (var i = 0; i < array.RowCount(); i++)
            {
                arrayBuilder.Append(outerComma);
                outerComma = ",";

                arrayBuilder.Append("[");
                var innerComma = "";
                for (var j = 0; j < array.ColumnCount(); j++)
                {
                    arrayBuilder.Append(innerComma);
                    innerComma = ",";
                    arrayBuilder.Append(applicator(array[i, j]));
                }
                arrayBuilder.Append("]");
            }

            arrayBuilder.Append("]");
            return arrayBuilder.ToString();
        }

        /// <summary>
        /// Adds a value to the end of the array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array"></param>
        /// <param name="value"></param>
        public static void Add<T>(ref T[] array, T value)
        {
            // Each call reallocates and copies the whole array, so adding n items one at a time
            // costs O(n^2).
            Array.Resize(ref array, array.Length + 1);
            array[array.Length - 1] = value;
        }

        /// <summary>
        /// Appends an array to the end of the array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array"></param>
        /// <param name="array2"></param>
        public static void Append<T>(ref T[] array, T[] array2)
        {
            // An empty array2 leaves the caller's array reference unchanged.
            if(array2.Length == 0)
                return;

            // The old length is kept before resizing because it is where the copied elements
            // begin.
            var length = array.Length;
            Array.Resize(ref array, array.Length + array2.Length);
            System.Array.Copy(array2, 0, array, length, array2.Length);
        }

        /// <summary>
        /// Shuffles elements in the array
        /// </summary>
        /// <param name="array"></param>
        public static void Shuffle(this Array array, Random r = null)
        {
            r = r ?? new Random();
            // Fisher-Yates shuffle: each position i picks a partner from 0..i inclusive, giving
            // every ordering equal chance.
            for (var i = array.Length - 1; i > 0; --i)
            {
                var j = r.Next(i + 1);
                var tmp = array.GetValue(j);
                array.SetValue(array.GetValue(i), j);
                array.SetValue(tmp, i);
            }
        }

        /// <summary>
        /// Moves an element in the array one step backward, ie. towards the back of the array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array"></param>
        /// <param name="index"></param>
        public static void MoveDown<T>(this T[] array, int index)
        {
            // Throws when index is the last element, since index + 1 is out of range.
            array.Swap(index, index + 1);
        }

        /// <summary>
        /// Moves an element in the array one step forward, ie. towards the start of the array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array"></param>
        /// <param name="index"></param>
        public static void MoveUp<T>(this T[] array, int index)
        {
            // Throws when index is 0.
            array.Swap(index, index - 1);
        }

        /// <summary>
        /// Swaps two elements
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array"></param>
        /// <param name="index1"></param>
        /// <param name="index2"></param>
        public static void Swap<T>(this T[] array, int index1, int index2)
        {
            var tmp = array[index2];
            array[index2] = array[index1];
            array[index1] = tmp;
        }

        /// <summary>
        /// Inserts a value into the array at the specified index
        /// </summary>
        /// <param name="array"></param>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public static void Insert<T>(ref T[] array, int index, T value)
        {
            Array.Resize(ref array, array.Length + 1);

            // Shifts from the end toward index so no element is overwritten before it is moved;
            // index may equal the old length to append.
            for (var i = array.Length - 1; i > index; --i)
                array[i] = array[i - 1];

            array[index] = value;
        }

        /// <summary>
        /// Removes the value at the specified index from the array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array"></param>
        /// <param name="index"></param>
        public static void RemoveAt<T>(ref T[] array, int index)
        {
            // Elements are shifted left before the resize, which drops the now duplicated last
            // slot.
            for (var i = index; i < array.Length - 1; ++i)
                array[i] = array[i + 1];

            Array.Resize(ref array, array.Length - 1);
        }

        /// <summary>
        /// Removes the value from the array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array"></param>
        /// <param name="value"></param>
        /// <returns>True if the array contained the value, otherwise false</returns>
        public static bool Remove<T>(ref T[] array, T value)
        {
            // Only the first match is removed; a null element in the array throws when Equals is
            // called on it.
            var index = Array.FindIndex(array, v => v.Equals(value));
            if (Equals(index, -1))
                return false;

            RemoveAt(ref array, index);
            return true;
        }
    }
}
