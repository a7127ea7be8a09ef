using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace BRASATEC.Files.Archive
{
	/// <summary>
	/// A zip archive worked on through a temporary working folder: an opened archive is extracted
	/// there, added files are copied there, and Save writes the folder back as the archive.
	/// Disposing removes the working folder.
	/// </summary>
	public class BRASATECArchive : IDisposable
	{
		private const char EntrySeparator = '/';

		private readonly string _archivePath;
		private readonly string _workingFolder;

		private BRASATECArchive(string archivePath)
		{
			_archivePath = archivePath;
			_workingFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(_workingFolder);
		}

		#region Public Methods

		public static BRASATECArchive Create(string archivePath)
		{
			if (string.IsNullOrEmpty(archivePath))
			{
				throw new InvalidOperationException("You must specify an output file.");
			}

			return new BRASATECArchive(archivePath);
		}

		public static BRASATECArchive Open(string archivePath)
		{
			if (!File.Exists(archivePath))
			{
				throw new InvalidOperationException("The specified file does not exist.");
			}

			BRASATECArchive archive = new BRASATECArchive(archivePath);
			try
			{
				using (ZipArchive zip = ZipFile.OpenRead(archivePath))
				{
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						string entryPath = archive.GetWorkingPath(entry.FullName);
						if (!entryPath.StartsWith(archive._workingFolder + Path.DirectorySeparatorChar, StringComparison.Ordinal))
						{
							throw new InvalidDataException("The entry '" + entry.FullName + "' is outside the archive.");
						}

						// Folder entries end with a separator and have no name.
						if (string.IsNullOrEmpty(entry.Name))
						{
							Directory.CreateDirectory(entryPath);
							continue;
						}

						Directory.CreateDirectory(Path.GetDirectoryName(entryPath));
						entry.ExtractToFile(entryPath, true);
					}
				}
			}
			catch
			{
				archive.Dispose();
				throw;
			}

			return archive;
		}

		/// <summary>
		/// Entry names relative to the archive root, with "/" as separator.
		/// </summary>
		public IEnumerable<string> GetFileList(bool includeSubFolders)
		{
			string root = _workingFolder + Path.DirectorySeparatorChar;
			return Directory.GetFiles(_workingFolder, "*", includeSubFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
				.Select(x => x.Substring(root.Length).Replace(Path.DirectorySeparatorChar, EntrySeparator))
				.ToList();
		}

		/// <summary>
		/// The path in the working folder of an entry, written with "/" or "\" separators.
		/// </summary>
		public string GetWorkingPath(string entryName)
		{
			string relativePath = (entryName ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar).Replace(EntrySeparator, Path.DirectorySeparatorChar);
			return Path.GetFullPath(Path.Combine(_workingFolder, relativePath.TrimStart(Path.DirectorySeparatorChar)));
		}

		/// <summary>
		/// The text of an entry.
		/// </summary>
		public string ExtractFile(string entryName)
		{
			return File.ReadAllText(GetWorkingPath(entryName));
		}

		/// <summary>
		/// Adds a file at the archive root under its own name.
		/// </summary>
		public void AddFile(string sourcePath, Func<string, bool> overwritePrompt)
		{
			AddFile(sourcePath, Path.GetFileName(sourcePath), overwritePrompt);
		}

		/// <summary>
		/// Adds a file under the given entry name. When the entry already exists the prompt is
		/// asked; false keeps the existing entry.
		/// </summary>
		public void AddFile(string sourcePath, string entryName, Func<string, bool> overwritePrompt)
		{
			string entryPath = GetEntryPathForAdd(entryName, overwritePrompt);
			if (entryPath != null)
			{
				File.Copy(sourcePath, entryPath, true);
			}
		}

		/// <summary>
		/// Adds an entry holding the given text.
		/// </summary>
		public void AddFile(string entryName, string contents, Encoding encoding)
		{
			string entryPath = GetEntryPathForAdd(entryName, null);
			File.WriteAllText(entryPath, contents, encoding);
		}

		public void AddFileToFolder(string sourcePath, string folderName, string entryName, Func<string, bool> overwritePrompt = null)
		{
			AddFile(sourcePath, folderName + EntrySeparator + entryName, overwritePrompt);
		}

		/// <summary>
		/// Writes the working folder as the archive, replacing any existing file.
		/// </summary>
		public void Save()
		{
			string tempArchivePath = _workingFolder + ".zip";
			try
			{
				ZipFile.CreateFromDirectory(_workingFolder, tempArchivePath, CompressionLevel.Optimal, false);
				string folder = Path.GetDirectoryName(Path.GetFullPath(_archivePath));
				if (!Directory.Exists(folder))
				{
					Directory.CreateDirectory(folder);
				}
				File.Copy(tempArchivePath, _archivePath, true);
			}
			finally
			{
				try { File.Delete(tempArchivePath); }
				catch { }
			}
		}

		public void Dispose()
		{
			try
			{
				if (Directory.Exists(_workingFolder))
				{
					Directory.Delete(_workingFolder, true);
				}
			}
			catch { }
			GC.SuppressFinalize(this);
		}

		#endregion

		private string GetEntryPathForAdd(string entryName, Func<string, bool> overwritePrompt)
		{
			string entryPath = GetWorkingPath(entryName);
			if (File.Exists(entryPath) && overwritePrompt != null &&
				!overwritePrompt("The file '" + entryName + "' already exists in the archive. Do you want to replace it?"))
			{
				return null;
			}

			Directory.CreateDirectory(Path.GetDirectoryName(entryPath));
			return entryPath;
		}
	}
}
