/*
 * Writes, lists and extracts gzip-compressed tar archives by treating the decompressed stream as a
 * run of 512-byte blocks, where each entry is one header block followed by its content padded with
 * zeros to a whole block. CreateArchive walks a folder and, through AddDirectory and AddFile,
 * writes headers built by the nested FileHeader struct, which marshals its fixed-length byte
 * fields straight to and from that block layout. The three readers share one loop: fill a block,
 * parse it, stop at an empty name, verify the checksum, then consume the content with Copy or pass
 * over it with Skip. Both also discard the padding, so the next read starts on a header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using BRASATEC.Files.Archive;

namespace BRASATEC.Files.Archive
{
	/// <summary>
	/// Provides a mechanism to manage .tar.gz files
	/// </summary>
	public class TarGzFile
	{
		/// <summary>
		/// Size of one tar block; headers, content padding and the end marker are all counted in
		/// it.
		/// </summary>
		private const int BlockSize = 512;
		/// <summary>
		/// Length of the copy buffer used when extracting, 1 MiB.
		/// </summary>
		private const int BufferSize = 1024 * 1024;
		/// <summary>
		/// Entry names inside the archive always use this separator, whatever the host's path
		/// separator is.
		/// </summary>
		private const char EntrySeparator = '/';

		/// <summary>
		/// All members are static, so the class is never instantiated.
		/// </summary>
		private TarGzFile() { }

		#region Public Methods

		/// <summary>
		/// The validation errors below are thrown before the try block, so they never delete an
		/// existing file at archivePath. A null sourceFolder fails on the EndsWith call.
		/// </summary>
		public static void CreateArchive(string archivePath, string sourceFolder, bool includeSubFolders)
		{
			if (string.IsNullOrEmpty(archivePath))
			{
				throw new InvalidOperationException("You must specify an output file.");
			}

			if (Directory.Exists(archivePath))
			{
				throw new InvalidOperationException("The output file you specified is a directory.");
			}

			// The trailing separator lets ToEntryName strip the folder as a prefix and leave a
			// relative name with no leading separator.
			if (!sourceFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				sourceFolder += Path.DirectorySeparatorChar.ToString();
			}

			int entryCount = 0;

			try
			{
				// Only top-level entries are listed here; deeper content comes from AddDirectory's
				// recursion.
				using (GZipStream archive = new GZipStream(File.Open(archivePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None), CompressionMode.Compress))
				{
					foreach (string path in Directory.GetFileSystemEntries(sourceFolder))
					{
						if (Directory.Exists(path))
						{
							// A skipped folder does not count as an entry, so a source holding
							// only subfolders with includeSubFolders false fails the entry check
							// below.
							if (!includeSubFolders) continue;

							AddDirectory(path, sourceFolder, archive);
						}
						else if (File.Exists(path))
						{
							AddFile(path, sourceFolder, archive);
						}
						else
						{
							throw new InvalidOperationException("The file you specified (" + path + ") was not found.");
						}

						entryCount++;
					}

					// Throwing here still runs the catch below, so the half-written file is
					// deleted.
					if (entryCount < 1)
					{
						throw new InvalidOperationException("Specify one or more input files to place into the archive.");
					}

					//add end-of-archive marker
					byte[] block = new byte[BlockSize];
					// Two all-zero blocks mark the end; readers stop at the first one because its
					// name parses as empty.
					archive.Write(block, 0, block.Length);
					archive.Write(block, 0, block.Length);
				}
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("Could not create the archive '" + archivePath + "': " + ex.Message);

				// The catch sits outside the using block, so the stream is already closed when the
				// delete runs. A failed delete is ignored so the original exception is the one
				// rethrown.
				try { File.Delete(archivePath); }
				catch { }

				throw;
			}
		}

		/// <summary>
		/// Writes a header for the folder, then its files, then recurses into its subfolders, so
		/// every entry inside a folder follows that folder's own header.
		/// </summary>
		private static void AddDirectory(string folder, string sourceFolder, Stream output)
		{
			if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				folder += Path.DirectorySeparatorChar.ToString();
			}

			//build the directory header
			FileHeader header = FileHeader.CreateHeaderBlock();
			// The trailing '/' is trimmed from the stored name, for example "sub/inner/" becomes
			// "sub/inner".
			header.Name = ToEntryName(folder, sourceFolder).TrimEnd(EntrySeparator);
			header._typeflag = (byte)FileHeader.FileType.Directory;
			header.Size = 0;
			header.ModifiedTime = File.GetLastWriteTimeUtc(folder);
			// The checksum covers the whole block, so it is computed only after every other field
			// is set.
			header.ComputeChecksum();

			//write the directory header to the output file
			byte[] data = FileHeader.FromFileHeader(header);
			output.Write(data, 0, data.Length);

			//add the contents
			foreach (string file in Directory.GetFiles(folder))
			{
				// Names stay relative to the original sourceFolder, not to this subfolder.
				AddFile(file, sourceFolder, output);
			}

			foreach (string subFolder in Directory.GetDirectories(folder))
			{
				AddDirectory(subFolder, sourceFolder, output);
			}
		}

		/// <summary>
		/// Writes one header block, then the file content in 512-byte chunks, reusing the header's
		/// byte array as the chunk buffer.
		/// </summary>
		private static void AddFile(string filePath, string sourceFolder, Stream output)
		{
			FileInfo file = new FileInfo(filePath);

			//build the file header
			FileHeader header = FileHeader.CreateHeaderBlock();
			header.Name = ToEntryName(filePath, sourceFolder);
			header._typeflag = (byte)FileHeader.FileType.File;
			header.Size = file.Length;
			header.ModifiedTime = file.LastWriteTimeUtc;
			header.ComputeChecksum();

			//write the file header to the output file
			byte[] data = FileHeader.FromFileHeader(header);
			output.Write(data, 0, data.Length);

			//write the file contents
			using (FileStream input = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				// Clearing before each read zero-fills the tail of the last chunk. A 700-byte file
				// is written as one full 512-byte chunk plus 188 bytes followed by 324 zeros,
				// which keeps the stream block-aligned.
				Array.Clear(data, 0, data.Length);

				while (input.Read(data, 0, data.Length) > 0)
				{
					output.Write(data, 0, data.Length);
					Array.Clear(data, 0, data.Length);
				}
			}
		}

		/// <summary>
		/// Strips sourceFolder case-insensitively and swaps separators; "C:\data\" with
		/// "C:\data\sub\a.txt" gives "sub/a.txt". A path outside sourceFolder is kept whole.
		/// </summary>
		private static string ToEntryName(string fullPath, string sourceFolder)
		{
			string entryName = fullPath.StartsWith(sourceFolder, StringComparison.OrdinalIgnoreCase) ?
				fullPath.Substring(sourceFolder.Length) : fullPath;

			entryName = entryName.Replace(Path.DirectorySeparatorChar, EntrySeparator);

			return entryName;
		}

		/// <summary>
		/// Walks every header and returns the names of entries whose type flag is '0', in archive
		/// order. Directories and other entry types are not listed.
		/// </summary>
		public static IEnumerable<string> GetFileList(string archivePath)
		{
			if (!File.Exists(archivePath))
			{
				throw new InvalidOperationException("The specified file does not exist.");
			}

			List<string> fileList = new List<string>();
			byte[] blockBuffer = new byte[BlockSize];

			using (GZipStream archive = new GZipStream(File.Open(archivePath, FileMode.Open, FileAccess.Read), CompressionMode.Decompress))
			{
				// The 512-byte block buffer is also used for Skip, so content is passed over in
				// chunks of at most 512 bytes.
				while (Fill(archive, blockBuffer, BlockSize) > 0)
				{
					FileHeader header = FileHeader.ToFileHeader(blockBuffer);

					//the end of the file will have empty blocks
					if (string.IsNullOrEmpty(header.Name)) break;

					// VerifyChecksum rewrites the header's checksum field while checking it, which
					// is harmless because the header is discarded after this pass.
					if (!header.VerifyChecksum())
					{
						throw new Exception("header checksum is invalid.");
					}

					if (header._typeflag == (byte)FileHeader.FileType.File)
					{
						fileList.Add(header.Name);
					}

					//skip file content blocks
					Skip(archive, blockBuffer, header.Size);
				}
			}

			return fileList;
		}

		/// <summary>
		/// Recreates folders and files under destinationFolder, or the current directory when that
		/// is null or empty. Folder timestamps are applied only after every entry has been written.
		/// </summary>
		public static void ExtractToFolder(string archivePath, string destinationFolder)
		{
			if (!File.Exists(archivePath))
			{
				throw new InvalidOperationException("The specified file does not exist.");
			}

			byte[] blockBuffer = new byte[BlockSize];
			byte[] copyBuffer = new byte[BufferSize];
			// Keyed by the full entry path, so a folder that appears twice keeps the last
			// timestamp read.
			Dictionary<string, DateTime> folderTimes = new Dictionary<string, DateTime>();

			using (GZipStream archive = new GZipStream(File.Open(archivePath, FileMode.Open, FileAccess.Read), CompressionMode.Decompress))
			{
				while (Fill(archive, blockBuffer, BlockSize) > 0)
				{
					FileHeader header = FileHeader.ToFileHeader(blockBuffer);

					//the end of the file will have empty blocks
					if (string.IsNullOrEmpty(header.Name)) break;

					if (!header.VerifyChecksum())
					{
						throw new Exception("header checksum is invalid.");
					}

					// Throws before anything is written if the name resolves outside the
					// destination folder.
					string entryPath = GetEntryPath(destinationFolder, header.Name);

					switch ((FileHeader.FileType)header._typeflag)
					{
						case (FileHeader.FileType.Directory):
							if (!Directory.Exists(entryPath))
							{
								Directory.CreateDirectory(entryPath);
							}

							// Applying the time now would be lost, because writing files into the
							// folder later changes its last write time.
							folderTimes[entryPath] = header.ModifiedTime;
							break;
						case (FileHeader.FileType.File):
						case (FileHeader.FileType.OldFile):
						case (FileHeader.FileType.ContiguousFile):
							// Parent folders are created even when the archive has no directory
							// entry for them.
							if (!Directory.Exists(Path.GetDirectoryName(entryPath)))
							{
								Directory.CreateDirectory(Path.GetDirectoryName(entryPath));
							}

							using (Stream output = File.Open(entryPath, FileMode.Create, FileAccess.ReadWrite))
							{
								Copy(archive, output, copyBuffer, header.Size);
							}
							break;
						// These types are passed over with nothing written to disk.
						case (FileHeader.FileType.CharSpecial):  //ignored
						case (FileHeader.FileType.BlockSpecial):
						case (FileHeader.FileType.GnuVolumeHeader):
							break;
						// Hard links, symbolic links, FIFOs and GNU long-name or sparse entries
						// all end extraction with this exception.
						default:
							throw new Exception(string.Format("unsupported entry type ({0})", header._typeflag));
					}
				}
			}

			//since we'll be editing the contents of the directories, update
			//the timestamps at the end
			foreach (KeyValuePair<string, DateTime> pair in folderTimes)
			{
				// Runs after the archive is closed, once no more writes can touch these folders.
				Directory.SetLastWriteTimeUtc(pair.Key, pair.Value);
			}
		}

		/// <summary>
		/// Resolves an entry name to a full path under the destination and rejects any that escapes
		/// it. With base "/out/", "a/b.txt" gives "/out/a/b.txt", while "../x" normalizes to "/x"
		/// and throws.
		/// </summary>
		private static string GetEntryPath(string destinationFolder, string entryName)
		{
			string separator = Path.DirectorySeparatorChar.ToString();
			string basePath = Path.GetFullPath(string.IsNullOrEmpty(destinationFolder) ? Directory.GetCurrentDirectory() : destinationFolder);

			if (!basePath.EndsWith(separator))
			{
				basePath += separator;
			}

			// A rooted entry name makes Path.Combine ignore basePath, and the prefix check below
			// then rejects it.
			string entryPath = Path.GetFullPath(Path.Combine(basePath, entryName));

			// The second test accepts a path equal to the base folder itself, which has no
			// trailing separator after GetFullPath.
			if (!entryPath.StartsWith(basePath, StringComparison.Ordinal) &&
				!string.Equals(entryPath.TrimEnd(Path.DirectorySeparatorChar) + separator, basePath, StringComparison.Ordinal))
			{
				throw new Exception(string.Format("entry is outside the destination folder ({0})", entryName));
			}

			return entryPath;
		}

		/// <summary>
		/// Returns the text of the first file entry whose name matches fileName ignoring case, and
		/// throws FileNotFoundException when none matches, including when fileName is null.
		/// </summary>
		public static string ExtractSingleFileContents(string archivePath, string fileName)
		{
			if (!File.Exists(archivePath))
			{
				throw new InvalidOperationException("The specified file does not exist.");
			}

			// Host separators in the requested name are converted so they compare equal to stored
			// entry names.
			var fileNameExtracted = fileName?.Replace(Path.DirectorySeparatorChar, EntrySeparator);

			byte[] blockBuffer = new byte[BlockSize];
			byte[] copyBuffer = new byte[BufferSize];

			using (GZipStream archive = new GZipStream(File.Open(archivePath, FileMode.Open, FileAccess.Read), CompressionMode.Decompress))
			{
				while (Fill(archive, blockBuffer, BlockSize) > 0)
				{
					FileHeader header = FileHeader.ToFileHeader(blockBuffer);

					//the end of the file will have empty blocks
					if (string.IsNullOrEmpty(header.Name)) break;

					if (!header.VerifyChecksum())
					{
						throw new Exception("header checksum is invalid.");
					}

					switch ((FileHeader.FileType)header._typeflag)
					{
						case (FileHeader.FileType.File):
						case (FileHeader.FileType.OldFile):
						case (FileHeader.FileType.ContiguousFile):

							// Skip uses the 1 MiB copy buffer here, so large non-matching files
							// are passed over in big chunks.
							if (!string.Equals(header.Name, fileNameExtracted, StringComparison.OrdinalIgnoreCase))
							{
                                //keep looking
                                Skip(archive, copyBuffer, header.Size);
							}
							else
							{
                                // The content is staged in a temporary file and read back as text,
                                // so File.ReadAllText chooses the encoding.
                                var tmpName = Path.GetTempFileName();
                                try
                                {
                                    using (Stream output = File.Open(tmpName, FileMode.Create, FileAccess.ReadWrite))
                                    {
                                        Copy(archive, output, copyBuffer, header.Size);
                                    }

                                    // Returning from inside the loop leaves the rest of the
                                    // archive unread; the finally block still deletes the
                                    // temporary file.
                                    return File.ReadAllText(tmpName) ;
                                }
                                finally
                                {
                                    try
                                    {
                                        File.Delete(tmpName);
                                    }
                                    catch (IOException)
                                    {
                                        // ignored

                                    }
                                }
							}
							break;

						case (FileHeader.FileType.CharSpecial):  //ignored
						case (FileHeader.FileType.BlockSpecial):
						case (FileHeader.FileType.Directory):
						case (FileHeader.FileType.GnuVolumeHeader):
							break;
						default:
							throw new Exception(string.Format("unsupported entry type ({0})", header._typeflag));
					}
				}
			}

			// Reached when the end marker or the end of the stream comes before any match.
			throw new FileNotFoundException();
		}

		#endregion

		#region Tar Stream Utilities

		/// <summary>
		/// Loops because a gzip stream may return fewer bytes than asked. The result is less than
		/// count only at the end of the stream, and 0 when nothing was left.
		/// </summary>
		private static int Fill(Stream stream, byte[] buffer, int count)
		{
			int totalRead = 0;

			while (totalRead < count)
			{
				int read = stream.Read(buffer, totalRead, count - totalRead);

				if (read == 0) break;

				totalRead += read;
			}

			return totalRead;
		}

		/// <summary>
		/// Writes exactly size bytes to output, then consumes the padding, leaving the archive on
		/// the next header.
		/// </summary>
		private static void Copy(Stream archive, Stream output, byte[] buffer, long size)
		{
			long remaining = size;

			while (remaining > 0)
			{
				int read = (int)Math.Min(remaining, buffer.Length);
				int filled = Fill(archive, buffer, read);

				// Unlike Skip, a truncated entry is an error here, since the output file would be
				// incomplete.
				if (filled == 0)
				{
					//file is corrupted or truncated
					throw new EndOfStreamException("The archive ended in the middle of a file.");
				}

				output.Write(buffer, 0, filled);
				remaining -= filled;
			}

			// Padding is worked out from the declared size, not from the chunk count.
			SkipPadding(archive, buffer, size);
		}

		/// <summary>
		/// Discards size bytes of content plus padding. If the stream ends early it returns
		/// quietly, and the caller's next Fill then reads 0 and ends its loop.
		/// </summary>
		private static void Skip(Stream archive, byte[] buffer, long size)
		{
			long remaining = size;

			while (remaining > 0)
			{
				int filled = Fill(archive, buffer, (int)Math.Min(remaining, buffer.Length));

				if (filled == 0) return;

				remaining -= filled;
			}

			SkipPadding(archive, buffer, size);
		}

		/// <summary>
		/// Consumes the zeros that round content up to a block; for size 700, 700 % 512 = 188, so
		/// 324 bytes are read. A size that is a multiple of 512 has no padding.
		/// </summary>
		private static void SkipPadding(Stream archive, byte[] buffer, long size)
		{
			int padding = (int)(size % BlockSize);

			if (padding > 0)
			{
				Fill(archive, buffer, BlockSize - padding);
			}
		}
		#endregion

		/// <summary>
		/// Provides a mechanism to read and write tar file headers
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = TarGzFile.BlockSize)]
		internal struct FileHeader
		{
			/// <summary>
			/// The field lengths add up to exactly 512 bytes in ustar order, so marshalling the
			/// struct produces a header block byte for byte. Every array must have its declared
			/// length, as CreateHeaderBlock allocates them.
			/// </summary>
			private const int NameFieldLength = 100;
			/// <summary>
			/// 8 GiB, the first value that needs 12 octal digits, "100000000000", leaving no room
			/// for the terminating space in the 12-byte size field.
			/// </summary>
			private const long MaximumFileSize = 1024L * 1024L * 1024L * 8L;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = NameFieldLength)]
			public byte[] _name; //100

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public byte[] _mode;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public byte[] _uid;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public byte[] _gid;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
			public byte[] _size;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
			public byte[] _mtime;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public byte[] _chksum;

			public byte _typeflag; //1

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = NameFieldLength)]
			public byte[] _linkname; //100

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
			public byte[] _magic;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
			public byte[] _version;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] _uname;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] _gname;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public byte[] _devmajor;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public byte[] _devminor;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 155)]
			public byte[] _prefix; //155

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
			public byte[] _pad;

			#region Header properties

			public string Name
			{
				get
				{
					// The ustar prefix field is joined to the name with a "/" only when the magic is
					// present, because older headers have no prefix field.
					if ((_magic[0] != 0) && (TrimNull(Encoding.ASCII.GetString(_magic)) == "ustar"))
					{
						string prefix = TrimNull(Encoding.UTF8.GetString(_prefix));
						return (prefix.Length > 0 ? prefix + TarGzFile.EntrySeparator : "") + TrimNull(Encoding.UTF8.GetString(_name));
					}
					else
					{
						return TrimNull(Encoding.UTF8.GetString(_name));
					}
				}
				set
				{
					// The copies below write over the freshly zeroed arrays from
					// CreateHeaderBlock, so the rest of each field stays NUL. A name of exactly
					// 100 bytes fills the field with no terminator.
					byte[] nameBuffer = Encoding.UTF8.GetBytes(value);

					if (nameBuffer.Length <= NameFieldLength)
					{
						Array.Copy(nameBuffer, 0, _name, 0, nameBuffer.Length);
					}
					else
					{
						// Names longer than 100 bytes are split at the last "/" that leaves at most
						// 155 bytes before it for the prefix field and at most 100 bytes after it for
						// the name field. The "/" itself is not stored.
						int split = Array.LastIndexOf(nameBuffer, (byte)TarGzFile.EntrySeparator, Math.Min(nameBuffer.Length - 2, _prefix.Length));
						// For a 180-byte name with its last '/' at index 120, the search starts at
						// min(178, 155) = 155 and finds 120. The name part is 59 bytes, so 120
						// bytes go to the prefix and 59 to the name. A name with no '/', or with
						// '/' only at index 0, throws.
						if (split <= 0 || nameBuffer.Length - split - 1 > NameFieldLength) throw new Exception("The name '" + value + "' is too long for the archive.");

						Array.Copy(nameBuffer, split + 1, _name, 0, nameBuffer.Length - split - 1);
						Array.Copy(nameBuffer, 0, _prefix, 0, split);
					}
				}
			}

			/// <summary>
			/// The size of the archived file.
			/// </summary>
			public long Size
			{
				get
				{
					// Spaces and NULs are trimmed before parsing; "       1274 " reads as octal
					// 1274, which is 700.
					return Convert.ToInt64(TrimNull(Encoding.ASCII.GetString(_size)), 8);
				}
				set
				{
					if (value >= MaximumFileSize) throw new Exception("The maximum size for files in the archive is 8GB.");

					// Octal digits plus a space, left-padded with spaces to 12 bytes; 700 becomes
					// "1274 " padded to "       1274 ".
					string octalSize = (Convert.ToString(value, 8) + ' ').PadLeft(12);
					byte[] bytes = Encoding.ASCII.GetBytes(octalSize);
					bytes.CopyTo(_size, 0);
				}
			}

			public int Mode
			{
				get { return ReadOctalField(_mode); }
				set { WriteOctalField(_mode, value); }
			}

			public int OwnerId
			{
				get { return ReadOctalField(_uid); }
				set { WriteOctalField(_uid, value); }
			}

			public int GroupId
			{
				get { return ReadOctalField(_gid); }
				set { WriteOctalField(_gid, value); }
			}

			public DateTime ModifiedTime
			{
				get
				{
					// The octal seconds are parsed into an int, then offset from the Unix epoch
					// and marked as UTC.
					return DateTime.SpecifyKind(TimeTToDateTime(Convert.ToInt32(TrimNull(Encoding.ASCII.GetString(_mtime)), 8)), DateTimeKind.Utc);
				}
				set
				{
					// Callers pass UTC times, because DateTimeToTimeT subtracts the UTC epoch
					// without converting the value's kind.
					string octalTime = (Convert.ToString(DateTimeToTimeT(value), 8) + ' ').PadLeft(12);
					byte[] bytes = Encoding.ASCII.GetBytes(octalTime);

					bytes.CopyTo(_mtime, 0);
				}
			}

			#endregion

			#region File Types

			internal enum FileType : byte
			{
				/// <summary>
				/// A NUL type flag, used by pre-POSIX archives for regular files; extraction treats
				/// it like File.
				/// </summary>
				OldFile = 0,
				File = ((byte)'0'),
				HardLink = ((byte)'1'),
				SymLink = ((byte)'2'),
				CharSpecial = ((byte)'3'),      //ignored
				BlockSpecial = ((byte)'4'),     //ignored
				Directory = ((byte)'5'),
				Fifo = ((byte)'6'),
				ContiguousFile = ((byte)'7'),   //reserved
				GnuLongLink = ((byte)'K'),
				GnuLongName = ((byte)'L'),
				GnuSparseFile = ((byte)'S'),
				GnuVolumeHeader = ((byte)'V')   //ignored
			}

			#endregion

			#region Header conversion methods

			/// <summary>
			/// Creates a partial header that can be used to store files in the archive
			/// </summary>
			/// <returns>A tar file header.</returns>
			public static FileHeader CreateHeaderBlock()
			{
				// Every array is allocated at its declared length so the struct marshals to a full
				// block, and all fields start as zeros.
				FileHeader header = new FileHeader()
				{
					_name = new byte[NameFieldLength],
					_mode = new byte[8],
					_uid = new byte[8],
					_gid = new byte[8],
					_size = new byte[12],
					_mtime = new byte[12],
					_chksum = new byte[8],
					_linkname = new byte[NameFieldLength],
					_magic = new byte[6],
					_version = new byte[2],
					_uname = new byte[32],
					_gname = new byte[32],
					_devmajor = new byte[8],
					_devminor = new byte[8],
					_prefix = new byte[155],
					_pad = new byte[12],
				};

				// Each of these writes seven '0' digits and a NUL into its 8-byte field.
				header.Mode = 0;
				header.OwnerId = 0;
				header.GroupId = 0;

				// This writes the POSIX "ustar" magic ending in a NUL, so standard tar tools read the
				// prefix field. The Name getter trims that NUL before comparing to "ustar".
				Array.Copy(Encoding.ASCII.GetBytes("ustar\0"), 0, header._magic, 0, 6);

				header._version[0] = (byte)'0';
				header._version[1] = (byte)'0';

				return header;
			}

			/// <summary>
			/// Converts a collection of bytes into a fileheader.
			/// </summary>
			/// <param name="rawData">The raw data.</param>
			/// <returns>The file header read from the bytes.</returns>
			public static FileHeader ToFileHeader(byte[] rawData)
			{
				// This is 512, the StructLayout size.
				int rawDataSize = Marshal.SizeOf(typeof(FileHeader));

				if (rawDataSize > rawData.Length)
				{
					// Too short a buffer yields a blank header. Its empty Name makes the readers'
					// loops stop as if they had reached the end marker.
					return CreateHeaderBlock();
				}

				IntPtr buffer = Marshal.AllocHGlobal(rawDataSize);

				try
				{
					Marshal.Copy(rawData, 0, buffer, rawDataSize);
					// ByValArray marshalling copies each field's bytes into a new array of its
					// declared length.
					return (FileHeader)Marshal.PtrToStructure(buffer, typeof(FileHeader));
				}
				finally
				{
					Marshal.FreeHGlobal(buffer);
				}
			}

			/// <summary>
			/// Converts a FileHeader into a stream of bytes.
			/// </summary>
			/// <param name="header">The file header.</param>
			/// <returns>A collection of bytes that represent the header.</returns>
			public static byte[] FromFileHeader(FileHeader header)
			{
				int rawDataSize = Marshal.SizeOf(typeof(FileHeader));
				byte[] rawData = new byte[rawDataSize];
				IntPtr buffer = Marshal.AllocHGlobal(rawDataSize);

				try
				{
					// false means no old contents at buffer are freed before writing, which is
					// correct for freshly allocated memory.
					Marshal.StructureToPtr(header, buffer, false);
					Marshal.Copy(buffer, rawData, 0, rawDataSize);
				}
				finally
				{
					Marshal.FreeHGlobal(buffer);
				}

				return rawData;
			}
			#endregion

			#region Tar Header Checksums

			/// <summary>
			/// Verifies the checksum is accurate for the file header.
			/// </summary>
			/// <returns>True if the checksum matches the file contents.</returns>
			public bool VerifyChecksum()
			{
				// Only the first six characters are parsed, matching the six octal digits
				// ComputeChecksum writes. The stored value must be read here, before
				// ComputeChecksum overwrites the field.
				int sum = Convert.ToInt32(Encoding.ASCII.GetString(_chksum, 0, 6).Trim(), 8);

				// This also leaves the checksum field rewritten in this header's format.
				return sum == ComputeChecksum();
			}

			/// <summary>
			/// Computes the checksum for the header.
			/// </summary>
			/// <returns>The calculated checksum for the header.</returns>
			public int ComputeChecksum()
			{
				// The checksum field counts as eight spaces in its own sum.
				for (int i = 0; i < _chksum.Length; i++)
				{
					_chksum[i] = 0x20; //ASCII space
				}

				byte[] block = new byte[TarGzFile.BlockSize];
				IntPtr buffer = Marshal.AllocHGlobal(TarGzFile.BlockSize);

				try
				{
					// Marshals a copy of the struct, but its arrays are shared, so the spaces just
					// written are included.
					Marshal.StructureToPtr(this, buffer, false);
					Marshal.Copy(buffer, block, 0, TarGzFile.BlockSize);
				}
				finally
				{
					Marshal.FreeHGlobal(buffer);
				}

				int sum = 0;

				// Bytes are summed as unsigned values. A block of zeros apart from the checksum
				// spaces sums to 8 * 32 = 256, written as "000400".
				foreach (byte b in block)
				{
					sum += b;
				}

				// The largest possible sum, 512 * 255 = 130560, is octal 377000, so six digits are
				// always enough.
				string octalSum = Convert.ToString(sum, 8).PadLeft(6, '0');
				byte[] bytes = Encoding.ASCII.GetBytes(octalSum.Substring(octalSum.Length - 6));
				bytes.CopyTo(_chksum, 0);
				_chksum[6] = 0;
				_chksum[7] = 0x20;

				return sum;
			}

			#endregion

			#region DateTime to TimeT and TimeT to DateTime

			private static readonly DateTime _unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

			public static int DateTimeToTimeT(DateTime dt)
			{
				// Fractional seconds are dropped by the cast to int.
				return (int)(dt - _unixEpoch).TotalSeconds;
			}

			public static DateTime TimeTToDateTime(int seconds)
			{
				return _unixEpoch.AddSeconds(seconds);
			}
			#endregion

			#region String and field conversion

			public static string TrimNull(string value)
			{
				// Both ends are trimmed of spaces and NULs, so space-padded and NUL-padded numeric
				// fields parse alike.
				return value.Trim(new char[] { ' ', '\0' });
			}

			private static int ReadOctalField(byte[] field)
			{
				string digits = TrimNull(Encoding.ASCII.GetString(field));
				// An all-NUL field reads as 0 rather than failing to parse.
				return digits.Length > 0 ? Convert.ToInt32(digits, 8) : 0;
			}

			private static void WriteOctalField(byte[] field, int value)
			{
				// One byte is kept for the NUL terminator; an 8-byte field holds seven digits, and
				// higher digits are cut off by the Substring below.
				int fieldSize = field.Length - 1;
				string digits = Convert.ToString(value, 8).PadLeft(fieldSize, '0');
				byte[] bytes = Encoding.ASCII.GetBytes(digits.Substring(digits.Length - fieldSize));
				bytes.CopyTo(field, 0);
				field[fieldSize] = 0;
			}
			#endregion
		}
	}
}
