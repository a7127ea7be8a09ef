/*
 * Writes and reads primitive values, arrays and strings on any Stream in a fixed binary layout,
 * and most Write and WriteArray overloads have a matching read. Multi-byte numbers are laid out by
 * BitConverter in the platform's byte order, booleans take one byte, decimals take 16 bytes as the
 * four ints from decimal.GetBits, and strings are a 4-byte byte count followed by UTF-8 bytes,
 * with -1 marking null. Arrays are written with no length, so the reader must pass the element
 * count to the array overload. Most reads go through ReadStream, which fills its buffer with
 * ReadFully and throws EndOfStreamException if the stream ends first.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class StreamExtensions
    {
        /// <summary>
        /// A null string is written as length -1 and an empty one as length 0 with no bytes, so
        /// ReadString can tell them apart; the length counts UTF-8 bytes, not characters, so "hé"
        /// is written as 3 followed by 3 bytes.
        /// </summary>
        public static void WriteString(this Stream stream, string value)
        {
            if (value == null)
            {
                Write(stream, -1);
                return;
            }

            byte[] bytes = Encoding.UTF8.GetBytes(value);

            Write(stream, bytes.Length);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Writes the char as its 2-byte UTF-16 code unit, which ReadChar reads back.
        /// </summary>
        public static void Write(this Stream stream, char value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            stream.Write(bytes, 0, 2);
        }

        public static void WriteArray(this Stream stream, char[] values)
        {
            // Elements are laid end to end with no count in front, so three chars give 6 bytes.
            byte[] bytes = values.SelectMany(value => BitConverter.GetBytes(value)).ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        public static void Write(this Stream stream, long value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            stream.Write(bytes, 0, 8);
        }

        public static void WriteArray(this Stream stream, long[] values)
        {
            byte[] bytes = values.SelectMany(value => BitConverter.GetBytes(value)).ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        public static void Write(this Stream stream, ulong value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            stream.Write(bytes, 0, 8);
        }

        public static void WriteArray(this Stream stream, ulong[] values)
        {
            byte[] bytes = values.SelectMany(value => BitConverter.GetBytes(value)).ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        public static void Write(this Stream stream, int value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            stream.Write(bytes, 0, 4);
        }

        public static void WriteArray(this Stream stream, int[] values)
        {
            byte[] bytes = values.SelectMany(value => BitConverter.GetBytes(value)).ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        public static void Write(this Stream stream, uint value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            stream.Write(bytes, 0, 4);
        }

        public static void WriteArray(this Stream stream, uint[] values)
        {
            byte[] bytes = values.SelectMany(value => BitConverter.GetBytes(value)).ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        public static void Write(this Stream stream, short value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            stream.Write(bytes, 0, 2);
        }

        public static void WriteArray(this Stream stream, short[] values)
        {
            byte[] bytes = values.SelectMany(value => BitConverter.GetBytes(value)).ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        public static void Write(this Stream stream, ushort value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            stream.Write(bytes, 0, 2);
        }

        public static void WriteArray(this Stream stream, ushort[] values)
        {
            byte[] bytes = values.SelectMany(value => BitConverter.GetBytes(value)).ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Written as 1 or 0; ReadBoolean treats any non-zero byte as true.
        /// </summary>
        public static void Write(this Stream stream, bool value)
        {
            stream.WriteByte((byte)(value ? 1 : 0));
        }

        public static void WriteArray(this Stream stream, bool[] values)
        {
            byte[] bytes = values.Select(v => (byte)(v ? 1 : 0)).ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        public static void Write(this Stream stream, float value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            stream.Write(bytes, 0, 4);
        }

        public static void WriteArray(this Stream stream, float[] values)
        {
            byte[] bytes = values.SelectMany(value => BitConverter.GetBytes(value)).ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        public static void Write(this Stream stream, double value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            stream.Write(bytes, 0, 8);
        }

        public static void WriteArray(this Stream stream, double[] values)
        {
            byte[] bytes = values.SelectMany(value => BitConverter.GetBytes(value)).ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Always 16 bytes, the four ints of decimal.GetBits at 4 bytes each, which ReadDecimal
        /// rebuilds with the decimal(int[]) constructor.
        /// </summary>
        public static void Write(this Stream stream, decimal value)
        {
            byte[] bytes = decimal.GetBits(value).SelectMany(v => BitConverter.GetBytes(v)).ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        public static void WriteArray(this Stream stream, decimal[] values)
        {
            byte[] bytes = values.SelectMany(v => decimal.GetBits(v)).SelectMany(v => BitConverter.GetBytes(v)).ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// The cast keeps the bit pattern, so -1 is written as the byte 0xFF.
        /// </summary>
        public static void Write(this Stream stream, sbyte value)
        {
            stream.WriteByte((byte)value);
        }

        /// <summary>
        /// Writes the raw bytes with no length prefix, so the reader must know how many to expect.
        /// </summary>
        public static void Write(this Stream stream, byte[] buffer)
        {
            stream.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// A single Read call may return fewer bytes than buffer.Length even before the stream
        /// ends, so callers must check the returned count.
        /// </summary>
        public static int Read(this Stream stream, byte[] buffer)
        {
            // read the stream into the byte array and return the number of bytes read
            return stream.Read(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Reads until the buffer is full, so data delivered in pieces is gathered whole; a stream
        /// that ends early raises EndOfStreamException.
        /// </summary>
        private static T[] ReadStream<T>(Stream stream, Func<byte[], int, T> convert, int numBytes, int arrayLength)
        {
            // allocate some numBytes for each element in our destination array, so we're performing a maximum of 1 alloc
            byte[] bytes = new byte[numBytes * arrayLength];

            // read the stream into the byte array
            ReadFully(stream, bytes);

            // allocate result array after reading the stream, so that we don't allocate one in the case of an error
            T[] result = new T[arrayLength];

            // convert the byte array values into the destination type
            for (int byteIndex = 0, resultIndex = 0; byteIndex < bytes.Length && resultIndex < arrayLength; byteIndex += numBytes, resultIndex++)
            {
                // Element k is converted from byte k*numBytes onward; for ReadInt32(stream, 3) the
                // 12-byte buffer gives elements at offsets 0, 4 and 8. A count of 0 reads nothing
                // and returns an empty array.
                result[resultIndex] = convert(bytes, byteIndex);
            }

            return result;
        }

        /// <summary>
        /// Single-value form of the array overload; ReadString also uses it, with numBytes set to
        /// the string's byte length.
        /// </summary>
        private static T ReadStream<T>(Stream stream, Func<byte[], int, T> convert, int numBytes)
        {
            // allocate some numBytes to perform a single read
            byte[] bytes = new byte[numBytes];

            // read the stream into the byte array
            ReadFully(stream, bytes);

            // The buffer is filled completely before it is converted.
            return convert(bytes, 0);
        }

        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than asked: for an 8-byte buffer, reads
        /// of 5 and then 3 bytes finish it, while a read returning 0 before offset reaches 8 throws
        /// EndOfStreamException.
        /// </summary>
        private static void ReadFully(Stream stream, byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int read = stream.Read(buffer, offset, buffer.Length - offset);
                if (read <= 0)
                {
                    throw new EndOfStreamException();
                }
                offset += read;
            }
        }

        public static string ReadString(this Stream stream)
        {
            // use this method so we can recognize null versus empty strings from writing/reading to streams
            int length = stream.ReadInt32();

            // -1 is the null marker written by WriteString; 0 yields an empty string because a
            // zero-length buffer decodes to "", and any other negative length makes the buffer
            // allocation throw.
            if (length == -1)
            {
                return null;
            }

            // The index argument is ignored because the whole buffer is one UTF-8 string of length
            // bytes.
            return ReadStream(stream, (bytes, i) => Encoding.UTF8.GetString(bytes), length);
        }

        public static char ReadChar(this Stream stream)
        {
            return ReadStream(stream, BitConverter.ToChar, 2);
        }

        public static char[] ReadChar(this Stream stream, int count)
        {
            return ReadStream(stream, BitConverter.ToChar, 2, count);
        }

        public static long ReadInt64(this Stream stream)
        {
            return ReadStream(stream, BitConverter.ToInt64, 8);
        }

        public static long[] ReadInt64(this Stream stream, int count)
        {
            return ReadStream(stream, BitConverter.ToInt64, 8, count);
        }

        public static ulong ReadUInt64(this Stream stream)
        {
            return ReadStream(stream, BitConverter.ToUInt64, 8);
        }

        public static ulong[] ReadUInt64(this Stream stream, int count)
        {
            return ReadStream(stream, BitConverter.ToUInt64, 8, count);
        }

        public static int ReadInt32(this Stream stream)
        {
            return ReadStream(stream, BitConverter.ToInt32, 4);
        }

        public static int[] ReadInt32(this Stream stream, int count)
        {
            return ReadStream(stream, BitConverter.ToInt32, 4, count);
        }

        public static uint ReadUInt32(this Stream stream)
        {
            return ReadStream(stream, BitConverter.ToUInt32, 4);
        }

        public static uint[] ReadUInt32(this Stream stream, int count)
        {
            return ReadStream(stream, BitConverter.ToUInt32, 4, count);
        }

        public static short ReadInt16(this Stream stream)
        {
            return ReadStream(stream, BitConverter.ToInt16, 2);
        }

        public static short[] ReadInt16(this Stream stream, int count)
        {
            return ReadStream(stream, BitConverter.ToInt16, 2, count);
        }

        public static ushort ReadUInt16(this Stream stream)
        {
            return ReadStream(stream, BitConverter.ToUInt16, 2);
        }

        public static ushort[] ReadUInt16(this Stream stream, int count)
        {
            return ReadStream(stream, BitConverter.ToUInt16, 2, count);
        }

        public static bool ReadBoolean(this Stream stream)
        {
            return stream.ReadByte() != 0;
        }

        public static bool[] ReadBoolean(this Stream stream, int count)
        {
            bool[] result = new bool[count];

            for (int i = 0; i < count; i++)
            {
                // Reads one byte per element, the layout WriteArray(bool[]) writes, without going
                // through ReadStream.
                result[i] = stream.ReadByte() != 0;
            }

            return result;
        }

        public static float ReadSingle(this Stream stream)
        {
            return ReadStream(stream, BitConverter.ToSingle, 4);
        }

        public static float[] ReadSingle(this Stream stream, int count)
        {
            return ReadStream(stream, BitConverter.ToSingle, 4, count);
        }

        public static double ReadDouble(this Stream stream)
        {
            return ReadStream(stream, BitConverter.ToDouble, 8);
        }

        public static double[] ReadDouble(this Stream stream, int count)
        {
            return ReadStream(stream, BitConverter.ToDouble, 8, count);
        }

        public static decimal ReadDecimal(this Stream stream)
        {
            // ReadInt32(stream, 4) consumes the 16 bytes written by Write(decimal) as lo, mid, hi
            // and flags; the decimal constructor throws ArgumentException when the flags int is
            // not a valid sign and scale.
            return new decimal(ReadInt32(stream, 4));
        }

        public static decimal[] ReadDecimal(this Stream stream, int count)
        {
            decimal[] result = new decimal[count];

            for (int i = 0; i < count; i++)
            {
                // Each element takes the next 16 bytes, the same layout WriteArray(decimal[])
                // produces.
                result[i] = new decimal(ReadInt32(stream, 4));
            }

            return result;
        }
    }
}
