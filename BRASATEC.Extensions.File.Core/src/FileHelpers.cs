using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Extensions.File.Core
{
	/// <summary>
	/// file helper functions
	/// </summary>
	public static class FileHelpers
	{
		/// <summary>
		/// Built once for the process. It is the union of invalid file-name and path characters, so
		/// path separators are also stripped.
		/// </summary>
		private static readonly HashSet<char> _invalidFileNameCharacters = BuildInvalidFileNameCharacters();

		/// <summary>
		/// whether the given file contains data beyond any byte order mark
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public static bool ContainsData(string fileName)
		{
			var exists = false;
			var fi = new Alphaleonis.Win32.Filesystem.FileInfo(fileName);
			using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				// Ten bytes cover the longest preamble checked, which is the four-byte UTF-32 one.
				var bytes = new byte[10];

				// Read file signature
				if (fs.Read(bytes, 0, 10) > 0)
				{
					var utf8 = Encoding.UTF8.GetPreamble();
					var unicode = Encoding.Unicode.GetPreamble();
					var utf32 = Encoding.UTF32.GetPreamble();

					// UTF-32 is tested before UTF-16 because the UTF-32 little-endian mark begins
					// with the same two bytes as the UTF-16 mark. Tested the other way, a UTF-32
					// file would be judged by the two-byte length.
					if (bytes
						.Take(utf32.Length)
						.CompareTo(utf32))
					{
						// The file has data only when it is longer than its mark. A 4-byte UTF-32
						// file that is only a mark counts as empty.
						exists = fi.Length > utf32.Length;
					}
					else if (bytes
						.Take(utf8.Length)
						.CompareTo(utf8))
					{
						exists = fi.Length > utf8.Length;
					}
					else if (bytes
						.Take(unicode.Length)
						.CompareTo(unicode))
					{
						exists = fi.Length > unicode.Length;
					}
					else
					{
						exists = fi.Length > 0;
					}
				}
			}

			// An empty file never reaches the checks and returns false.
			return exists;
		}

		/// <summary>
		/// determine whether the given file name is valid
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns>true if the filename is valid, false if not</returns>
		public static bool IsValidFileName(string fileName)
		{
			try
			{
				// The name part and the folder part are checked against different character sets.
				// A ':' that is fine in "C:\" is rejected in a file name.
				if (Alphaleonis.Win32.Filesystem.Path.GetFileName(fileName).IndexOfAny(Alphaleonis.Win32.Filesystem.Path.GetInvalidFileNameChars()) != -1)
				{
					return false;
				}

				if (Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(fileName).IndexOfAny(Alphaleonis.Win32.Filesystem.Path.GetInvalidPathChars()) != -1)
				{
					return false;
				}

				return true;
			}
			catch
			{
				// Any exception from parsing the path counts as invalid instead of being passed
				// up.
				return false;
			}
		}

		/// <summary>
		/// remove invalid file name or path name characters from the supplied file name
		/// </summary>
		/// <param name="text">file name to scrub</param>
		/// <returns>scrubbed file name where invalid characters are removed</returns>
		public static string MakeFileNameCompatible(this string text)
		{
			// Characters are removed, not replaced. "a/b.txt" becomes "ab.txt", and a name of only
			// invalid characters becomes an empty string.
			return new string(
				text.ToCharArray()
					.Where(c => !_invalidFileNameCharacters.Contains(c))
					.ToArray());
		}

		/// <summary>
		/// determine whether the given text contains invalid file name characters
		/// </summary>
		/// <param name="text"></param>
		/// <returns>true if the text contains invalid file name characters, false otherwise</returns>
		public static bool ContainsInvalidFileNameCharacters(string text)
		{
			// Null or empty input reports false here, although MakeFileNameCompatible would throw
			// on null.
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}

			return text.Any(c => _invalidFileNameCharacters.Contains(c));
		}

		/// <summary>
		/// invalid file name characters (excluding control characters) that should be shown to a user
		/// </summary>
		public static string InvalidFileNameCharacterDisplayList =>
			string.Join(" ",
				_invalidFileNameCharacters
					// remove control characters because text rendering is odd
					.Where(c => !char.IsControl(c))

					// sort characters for display
					.OrderBy(c => c));

		/// <summary>
		/// builds an optimized hashset of invalid file name or path name characters
		/// </summary>
		/// <returns>invalid filename/pathname characters hashset</returns>
		private static HashSet<char> BuildInvalidFileNameCharacters()
		{
			var invalidFileNameCharacters = new HashSet<char>();
			
			// invalid filenames
			invalidFileNameCharacters
				.AddRange(Alphaleonis.Win32.Filesystem.Path.GetInvalidFileNameChars());

			// invalid path (which may include network share and such)
			invalidFileNameCharacters
				.AddRange(Alphaleonis.Win32.Filesystem.Path.GetInvalidPathChars());

			return invalidFileNameCharacters;
		}
	}
}
