/*
 * Wraps streams in UTF-8 readers with a 4096-character buffer, and lets subclasses pick another
 * encoding or buffer size.
 */
using System.IO;
using System.Text;

namespace BRASATEC.Files.Readers.Core
{
    public class DefaultFileReaderConfigurationService : IFileReaderConfigurationService
    {
        protected const int DefaultBufferSize = 4096;
        public StreamReader CreateStreamReader(Stream stream)
        {
            return CreateStreamReader(stream, Encoding.UTF8, DefaultBufferSize);
        }
        protected StreamReader CreateStreamReader(Stream stream, Encoding encoding, int bufferSize)
        {
            // Byte-order marks are not used to detect the encoding, and leaveOpen keeps the stream
            // open after the reader is disposed.
            return new StreamReader(stream, encoding, false, bufferSize, true);
        }
    }
}
