using System.IO;
using System.Text;

namespace BRASATEC.Shared.MemoryFile
{
    /// <summary>
    /// An in-memory binary file that the build adapters fill with an engine's settings, one field
    /// after the other in the engine's order. Numbers are written little-endian at their own width
    /// (a bool as one byte); a string is a 4-byte UTF-8 byte count, then the bytes, as in the
    /// build files that carry these settings.
    /// </summary>
    public class MemoryFile
    {
        private readonly MemoryStream _stream = new MemoryStream();
        private readonly BinaryWriter _writer;

        public MemoryFile()
        {
            _writer = new BinaryWriter(_stream);
        }

        /// <summary>
        /// The bytes written so far.
        /// </summary>
        public byte[] BufferContents
        {
            get
            {
                _writer.Flush();
                return _stream.ToArray();
            }
        }

        public void Write(bool value) => _writer.Write(value);

        public void Write(short value) => _writer.Write(value);

        public void Write(int value) => _writer.Write(value);

        public void Write(uint value) => _writer.Write(value);

        public void Write(double value) => _writer.Write(value);

        public void Write(string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value);
            _writer.Write(bytes.Length);
            _writer.Write(bytes);
        }
    }
}
