/*
 * Compresses and decompresses whole byte arrays in memory with raw DEFLATE, no gzip or zlib
 * header, so UnzipData expects ZipData output or other raw DEFLATE data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class ZipExtensions
    {
        public static Byte[] UnzipData(this Byte[] zipped)
        {
            using (var memory = new MemoryStream())
            {
                using (var src = new MemoryStream(zipped))
                {
                    using (var zip = new DeflateStream(src, CompressionMode.Decompress, false))
                    {
                        zip.CopyTo(memory);
                    }
                }
                return memory.ToArray();
            }
        }

        public static byte[] ZipData(this Byte[] unzipped)
        {
            using (var memory = new MemoryStream())
            {
                using (var zip = new DeflateStream(memory, CompressionMode.Compress, true))
                {
                    // leaveOpen is true so memory survives the disposal of zip, which flushes the
                    // last compressed block; ToArray runs only after that using ends.
                    zip.Write(unzipped);
                }
                return memory.ToArray();
            }
        }
    }
}
