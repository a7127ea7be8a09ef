using System;
using System.Security.Cryptography;
using System.Text;

namespace BRASATEC.Extensions.Core
{
    /// <summary>
    /// Creates name-based GUIDs from a namespace GUID and a name, using a SHA-1 hash.
    /// </summary>
    public static class DeterministicGuid
    {
        /// <summary>
        /// Equal namespace and name always give the same GUID. Name bytes are UTF-8, so changing
        /// the encoding changes every GUID made.
        /// </summary>
        public static Guid Create(Guid namespaceId, string name)
        {
            if (name == null) { throw new ArgumentNullException("name"); }

            var namespaceBytes = namespaceId.ToByteArray();
            // ToByteArray stores the first three fields little-endian; the hash runs over the
            // big-endian (network) order.
            SwapByteOrder(namespaceBytes);

            var nameBytes = Encoding.UTF8.GetBytes(name);
            var data = new byte[namespaceBytes.Length + nameBytes.Length];
            Buffer.BlockCopy(namespaceBytes, 0, data, 0, namespaceBytes.Length);
            Buffer.BlockCopy(nameBytes, 0, data, namespaceBytes.Length, nameBytes.Length);

            byte[] hashed;
            using (var sha = SHA1.Create())
            {
                hashed = sha.ComputeHash(data);
            }

            var result = new byte[16];
            Buffer.BlockCopy(hashed, 0, result, 0, 16);

            // set the four most significant bits (bits 12 through 15) of the
            // time_hi_and_version field to the appropriate 4-bit version number (5)
            result[6] = (byte)((result[6] & 0x0F) | (5 << 4));

            // Set the two most significant bits (bits 6 and 7) of the
            // clock_seq_hi_and_reserved to zero and one, respectively.
            result[8] = (byte)((result[8] & 0x3F) | 0x80);

            // Converts back to the little-endian layout the Guid constructor expects.
            SwapByteOrder(result);
            return new Guid(result);
        }

        private static void SwapByteOrder(byte[] guidBytes)
        {
            Swap(guidBytes, 0, 3);
            Swap(guidBytes, 1, 2);
            Swap(guidBytes, 4, 5);
            Swap(guidBytes, 6, 7);
        }

        private static void Swap(byte[] bytes, int left, int right)
        {
            var value = bytes[left];
            bytes[left] = bytes[right];
            bytes[right] = value;
        }
    }
}
