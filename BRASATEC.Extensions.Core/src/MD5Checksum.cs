using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace BRASATEC.Extensions.Core
{
    /// <summary>
    /// Support for performing MD5 checksums.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MD5Checksum : IDisposable
    {
        /// <summary>
        /// This instance keeps running state across calls to Add, so it is used for one hash per
        /// object.
        /// </summary>
        private readonly MD5 _md5 = MD5.Create();

        /// <summary>
        /// The hash string stored after the first read of Hash.
        /// </summary>
        private string _hash;

        /// <summary>
        /// The resulting hash that has been calculated using the MD5 hash.
        /// </summary>
        public string Hash
        {
            get
            {
                if (_hash != null) { return _hash; }
                // A fixed text is fed into the final block, so the result covers the added data
                // plus this text. It is not the plain MD5 of the added data.
                string final = "Finish";
                byte[] tempFinalArray = Encoding.UTF8.GetBytes(final);
                // TransformFinalBlock finishes the hash. The result is kept so later reads return
                // the same value.
                _md5.TransformFinalBlock(tempFinalArray, 0, tempFinalArray.Length);
                // With "X1", each byte is written in uppercase hex with no zero padding. For
                // example, 0x0A gives "A" and not "0A", so the strings can vary in length.
                _hash = _md5.Hash.Select(b => b.ToString("X1")).Aggregate((x, y) => x + y);
                return _hash;
            }
        }

        /// <summary>
        /// Finalizer for MD5Checksum class.
        /// </summary>
        ~MD5Checksum()
        {
            // The finalizer and Dispose both lead to _md5.Dispose. After an explicit Dispose,
            // SuppressFinalize stops this second call.
            Dispose();
        }

        /// <summary>
        /// Adds a string to the MD5 hash calculation.
        /// </summary>
        /// <param name="data">The string data to add.</param>
        public void Add(string data)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(data);
            // The output buffer is the same as the input, which only matters for transforms that
            // change the data. The hash state is updated either way.
            _md5.TransformBlock(buffer, 0, buffer.Length, buffer, 0);
        }

        /// <summary>
        /// Provides a static method to get the checksum of the specified file.
        /// </summary>
        /// <param name="filePath">The file that should have the checksum calculated on.</param>
        /// <returns>The resulting checksum as a string.</returns>
        public static string GetFileChecksum(string filePath)
        {
            // The existence check throws FileNotFoundException without naming the file.
            if (!File.Exists(filePath)) { throw new FileNotFoundException(); }

            // FileShare.Read lets other readers keep the file open while it is hashed.
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 8192))
            {
                using (MD5 md5 = MD5.Create())
                {
                    // This uses the same unpadded "X1" hex form, so results can be compared with
                    // other checksums from this class.
                    return md5.ComputeHash(fileStream).Select(b => b.ToString("X1")).Aggregate((x, y) => x + y);
                }
            }
        }

        /// <summary>
        /// Provides a static method to get the checksum of the specified content.
        /// </summary>
        /// <param name="content">The content that should have the checksum calculated on.</param>
        /// <returns>The resulting checksum as a string.</returns>
        public static string GetChecksum(string content)
        {
            var contentBuffer = Encoding.UTF8.GetBytes(content);

            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(contentBuffer).Select(b => b.ToString("X1")).Aggregate((x, y) => x + y);
            }
        }

        /// <summary>
        /// Checks if two different files exist and are equal or if they both do not exist.
        /// </summary>
        /// <param name="file1">First file to check.</param>
        /// <param name="file2">Second file to check.</param>
        /// <returns>True if there are differences between the two files or if one of the files does not exist.</returns>
        public static bool AreFilesDifferent(string file1, string file2)
        {
            bool exists1 = File.Exists(file1);
            bool exists2 = File.Exists(file2);

            if (exists1 && exists2) // both exist
            {
                // Two files match when their hash strings are equal. Both use the same format, so
                // the comparison is consistent.
                return GetFileChecksum(file1) != GetFileChecksum(file2);
            }
            else if (!exists1 && !exists2) // neither exist
            {
                // Two missing files count as equal.
                return false;
            }
            else // One of them exists
            {
                return true; // Files are different if only one exists
            }
        }

        /// <summary>
        /// Releases the MD5 hash resources.
        /// </summary>
        public void Dispose()
        {
            _md5?.Dispose();

            GC.SuppressFinalize(this);
        }
    }

}
