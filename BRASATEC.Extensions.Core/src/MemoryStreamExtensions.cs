using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;

namespace BRASATEC.Extensions.Core
{
    /// <summary>
    /// Support for memory streams.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class MemoryStreamExtensions
    {
        /// <summary>
        /// Converts a MemoryStream to a Base64-encoded string.
        /// </summary>
        /// <param name="memoryStream">The MemoryStream to convert.</param>
        /// <returns>The Base64-encoded string representation of the MemoryStream.</returns>
        public static string MemoryStreamToBase64String(this MemoryStream memoryStream)
        {
            if (memoryStream == null)
            {
                throw new ArgumentNullException(nameof(memoryStream));
            }

            // ToArray copies the whole buffer no matter where Position is, so reading the stream
            // earlier does not shorten the output.
            byte[] memoryStreamBytes = memoryStream.ToArray();
            return Convert.ToBase64String(memoryStreamBytes);
        }

        /// <summary>
        /// Converts a Base64-encoded string to a MemoryStream.
        /// </summary>
        /// <param name="base64String">The Base64-encoded string to convert.</param>
        /// <returns>The MemoryStream representation of the Base64-encoded string.</returns>
        public static MemoryStream Base64StringToMemoryStream(string base64String)
        {
            // An input made only of whitespace is refused here. Otherwise it would pass to the
            // decoder.
            if (string.IsNullOrWhiteSpace(base64String))
            {
                throw new ArgumentException("Base64 string cannot be null or empty.", nameof(base64String));
            }

            byte[] memoryStreamBytes = Convert.FromBase64String(base64String);
            // The stream wraps the decoded bytes with Position at 0, so it is ready to read.
            return new MemoryStream(memoryStreamBytes);
        }
    }
}
