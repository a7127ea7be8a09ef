using System;
using System.IO.MemoryMappedFiles;
using System.Text;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Represents strongly typed functions to work with MemoryMappedViewAccessor types.
    /// </summary>
    public static class MemoryMappedViewAccessorExtensions
    {
        /// <summary>
        /// Reads a length-prefixed UTF-8 string from a memory mapped file using a MemoryMappedViewAccessor. 
        /// </summary>
        /// <param name="accessor">MemoryMappedViewAccessor object.</param>
        /// <param name="position">Position to begin reading.</param>
        /// <param name="value">String that was read.</param>
        /// <returns>The number of bytes read in.</returns>
        public static Int64 ReadString(this MemoryMappedViewAccessor accessor, Int64 position, out string value)
        {
            // Layout is a 4-byte length followed by that many UTF-8 bytes.
            var length = accessor.ReadInt32(position);
            var bytes = new byte[length];
            accessor.Read(position + sizeof(int), bytes);
            value = Encoding.UTF8.GetString(bytes);
            // Returns the total bytes used, prefix included, so callers can step to the next
            // record; e.g. "abc" takes 7.
            return length + sizeof(int);
        }

        /// <summary>
        /// Reads in an array from memory mapped file using a MemoryMappedViewAccessor. 
        /// </summary>
        /// <param name="accessor">MemoryMappedViewAccessor object.</param>
        /// <param name="position">Position to begin reading.</param>
        /// <param name="array">Array to read into.</param>
        /// <typeparam name="T"></typeparam>
        public static void Read<T>(this MemoryMappedViewAccessor accessor, Int64 position, T[] array) where T:struct
        {
            // Reads exactly array.Length elements; the array must be sized beforehand.
            accessor.ReadArray(position, array, 0, array.Length);
        }

        /// <summary>
        /// Writes a length-prefixed UTF-8 string to a memory mapped file.
        /// </summary>
        /// <param name="accessor"></param>
        /// <param name="position"></param>
        /// <param name="value"></param>
        /// <returns>The number of string bytes written into the memory mapped file.</returns>
        public static Int64 WriteString(this MemoryMappedViewAccessor accessor, Int64 position, string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value);
            // The length prefix is the UTF-8 byte count, not the character count.
            accessor.Write(position, bytes.Length);
            accessor.Write(position + sizeof(int), bytes);
            // Unlike ReadString, the 4-byte prefix is not counted, so callers must add sizeof(int)
            // themselves to advance.
            return bytes.Length;
        }

        /// <summary>
        /// Writes a array to a memory mapped file.
        /// </summary>
        /// <param name="accessor"></param>
        /// <param name="position"></param>
        /// <param name="bytes"></param>
        /// <typeparam name="T"></typeparam>
        public static void Write<T>(this MemoryMappedViewAccessor accessor, Int64 position, T[] bytes) where T:struct
        {
            accessor.WriteArray(position, bytes, 0, bytes.Length);
        }
    }
}
