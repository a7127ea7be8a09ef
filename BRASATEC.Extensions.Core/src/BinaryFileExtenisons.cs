/*
 * Writes and reads strings as a 4-byte Int32 byte count followed by the encoded bytes, with UTF-8
 * when no encoding is given. The count is in bytes, not characters, so a reader must use the same
 * encoding the writer used.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace BRASATEC.Extensions.Core
{
    [ExcludeFromCodeCoverage]
	public static class BinaryFileExtenisons
	{
		public static string ReadFixedLengthString(this BinaryReader binaryReader, Encoding encoding = null)
		{
            if(encoding == null) encoding = Encoding.UTF8;
			// A stream that ends early makes ReadBytes return fewer than length bytes, and only
			// those bytes are decoded.
			var length = binaryReader.ReadInt32();
			var bytes = binaryReader.ReadBytes(length);
			return encoding.GetString(bytes);
		}
		public static void WriteFixedLengthString(this BinaryWriter binaryWriter, string text, Encoding encoding = null)
		{
            if(encoding == null) encoding = Encoding.UTF8;
			var bytes = encoding.GetBytes(text);
			binaryWriter.Write(bytes.Length);
			binaryWriter.Write(bytes);
		}
	}
}
