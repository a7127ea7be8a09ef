/*
 * Compresses and decompresses byte arrays in memory as raw Deflate data, with no zip or gzip
 * headers; Unzip reverses Zip.
 */
namespace BRASATEC.Extensions.Core
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.IO.Compression;

    [ExcludeFromCodeCoverage]
    public static class ZipExtensions
    {
        public static byte[] Zip(
            this byte[] unzipped)
        {
            using (var returnStream = new MemoryStream())
            {
                // leaveOpen is true so disposing the Deflate stream flushes its final block while
                // returnStream stays open for ToArray below.
                using (var stream = new DeflateStream(
                                                returnStream,
                                                CompressionMode.Compress,
                                                true))
                {
                    // A null array throws here when its Length is read.
                    stream.Write(unzipped, 0, unzipped.Length);
                }

                return returnStream.ToArray();
            }
        }

        public static byte[] Unzip(
            this byte[] zipped)
        {
            using (var returnStream = new MemoryStream())
            {
                using (var sourceStream = new MemoryStream(zipped))
                {
                    using (var stream = new DeflateStream(
                                                sourceStream,
                                                CompressionMode.Decompress,
                                                false))
                    {
                        // Input that is not raw Deflate data makes this read throw.
                        stream.CopyTo(returnStream);
                    }
                }

                return returnStream.ToArray();
            }
        }
    }
}
