using System;
using System.IO;
using System.Text;

namespace BRASATEC.Files.Design.Binary
{
    /// <summary>
    /// Thin wrapper over BinaryReader/BinaryWriter; one instance is either used for writing after
    /// Create or for reading after OpenForRead, and the other side stays null.
    /// </summary>
    public class BinaryFile : IDisposable
    {
        private BinaryReader _reader = null;
        private BinaryWriter _writer = null;

        /// <summary>
        /// Open a binary file for writing.
        /// </summary>
        /// <param name="file"></param>
        public void Create(string file)
        {
            // FileMode.Create truncates an existing file, so a failed write leaves a partial file
            // in place of the old one.
            _writer = new BinaryWriter(File.Open(file, FileMode.Create));
        }

        /// <summary>
        /// Opens a binary file for reading.
        /// </summary>
        /// <param name="file"></param>
        public void OpenForRead(string file)
        {
            // FileShare.Read lets other readers open the file at the same time but blocks writers
            // until this reader is closed.
            _reader = new BinaryReader(File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read));
        }

        /// <summary>
        /// Reads a byte.
        /// </summary>
        /// <returns></returns>
        public byte ReadByte()
        {
            // All reads throw EndOfStreamException past the end of the file, except ReadByteArray,
            // which returns fewer bytes.
            return _reader.ReadByte();
        }

        /// <summary>
        /// Reads a double value.
        /// </summary>
        /// <returns></returns>
        public double ReadDouble()
        {
            return _reader.ReadDouble();
        }

        /// <summary>
        /// Reads an int.
        /// </summary>
        /// <returns></returns>
        public int ReadInt()
        {
            // BinaryReader is little-endian, so files match across platforms regardless of machine
            // byte order.
            return _reader.ReadInt32();
        }

        /// <summary>
        /// Read a short value.
        /// </summary>
        /// <returns></returns>
        public short ReadShort()
        {
            return _reader.ReadInt16();
        }

        /// <summary>
        /// Reads a string value.
        /// </summary>
        /// <returns></returns>
        public string ReadString()
        {
            // Strings are a 4-byte byte count followed by UTF-8 bytes, not BinaryReader's 7-bit
            // length prefix; this must stay in step with WriteString.
            var numBytes = ReadInt();
            var bytes = ReadByteArray(numBytes);
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// Reads a sequence of bytes.
        /// </summary>
        /// <param name="numBytes"></param>
        /// <returns></returns>
        public byte[] ReadByteArray(int numBytes)
        {
            // Returns a shorter array if the stream ends early, so a truncated string decodes
            // silently instead of throwing.
            return _reader.ReadBytes(numBytes);
        }

        /// <summary>
        /// Writes a byte value.
        /// </summary>
        /// <param name="value"></param>
        public void WriteByte(byte value)
        {
            _writer.Write(value);
        }

        /// <summary>
        /// Writes a double value.
        /// </summary>
        /// <param name="value"></param>
        public void WriteDouble(double value)
        {
            _writer.Write(value);
        }

        /// <summary>
        /// Writes an int value.
        /// </summary>
        /// <param name="value"></param>
        public void WriteInt(int value)
        {
            _writer.Write(value);
        }

        /// <summary>
        /// Writes an unsigned int value.
        /// </summary>
        /// <param name="value"></param>
        public void WriteUInt32(uint value)
        {
            _writer.Write(value);
        }
        
        /// <summary>
        /// Writes a short int value.
        /// </summary>
        /// <param name="value"></param>
        public void WriteShort(short value)
        {
            _writer.Write(value);
        }

        /// <summary>
        /// Writes a string length and value.
        /// </summary>
        /// <param name="value"></param>
        public void WriteString(string value)
        {
            // The prefix counts bytes, not characters; "é" is 1 char but 2 UTF-8 bytes, so it is
            // written as length 2.
            var bytes = Encoding.UTF8.GetBytes(value);
            WriteInt(bytes.Length);
            WriteByteArray(ref bytes);
        }

        /// <summary>
        /// Writes an array of bytes.
        /// </summary>
        /// <param name="bytes"></param>
        public void WriteByteArray(ref byte[] bytes)
        {
            _writer.Write(bytes);
        }

        /// <summary>
        /// Safe to call twice or when only one side was opened, thanks to the null checks.
        /// </summary>
        public void Close()
        {
            _writer?.Close();
            _reader?.Close();
        }

        public void Dispose()
        {
            _writer?.Dispose();
            _reader?.Dispose();
        }
    }
}
