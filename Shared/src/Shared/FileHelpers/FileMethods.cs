/*
 * Static file-system helpers built on the Alphaleonis types aliased above, covering folder
 * creation, merging, copying and deletion, UNC path resolution, file encryption and hashing.
 * MergeFolders first ensures the destination through CreateFolderAndParentFolders, then calls
 * CopyFolder without overwriting. Several folder helpers report failures with a message box and a
 * false result rather than throwing. GetUNCPath is what the SQLite connection helpers call on
 * every data source.
 */
using Alphaleonis.Win32.Filesystem;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Modules;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;
using MessageBox = System.Windows.MessageBox;

namespace Shared.FileHelpers
{
	public static class FileMethods
	{
		/// <summary>
		/// Recurses upward until it meets an existing ancestor, then creates each missing level on
		/// the way back down. A null Parent means a root that does not exist, which ends with a
		/// message and false.
		/// </summary>
		public static bool CreateFolderAndParentFolders(string strFolder)
		{
			DirectoryInfo folder = new DirectoryInfo(strFolder);
			if (folder.Exists)
			{
				return true;
			}
			DirectoryInfo parent = folder.Parent;
			if (parent == null)
			{
				MessageBox.Show("The following folder could not be created because the drive specified does not exist.\n\n" + strFolder, "Lighthouse Studio", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}
			if (parent.Exists)
			{
				folder.Create();
			}
			else
			{
				if (!FileMethods.CreateFolderAndParentFolders(parent.FullName))
				{
					return false;
				}
				folder.Create();
			}
			return true;
		}

		/// <summary>
		/// Even when the folder returned by Environment.GetFolderPath is missing, it only shows a
		/// warning and still returns that path.
		/// </summary>
		public static string GetSpecialFolder(Environment.SpecialFolder enumFolder)
		{
			string path = "";
			if (string.IsNullOrEmpty(path))
			{
				path = Environment.GetFolderPath(enumFolder);
			}
			if (!Directory.Exists(path))
			{
				MessageBox.Show("The following system folder does not exist:\n\n" + path + "\n\n", "Lighthouse Studio", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
			return path;
		}

		/// <summary>
		/// CopyFolder runs with overwrite off, so files already in the destination are kept.
		/// </summary>
		public static bool MergeFolders(string strSourceFolder, string strDestFolder)
		{
			DirectoryInfo source = new DirectoryInfo(strSourceFolder);
			DirectoryInfo destination = new DirectoryInfo(strDestFolder);
			if (!source.Exists)
			{
				MessageBox.Show("The following source folder could not be merged because the folder specified does not exist.\n\n" + strSourceFolder, "Lighthouse Studio", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}
			if (!FileMethods.CreateFolderAndParentFolders(strDestFolder))
			{
				MessageBox.Show("The following destination folder could not be merged because the folder could not be created.\n\n" + strDestFolder, "Lighthouse Studio", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return false;
			}
			FileMethods.CopyFolder(source, destination, false);
			return true;
		}

		/// <summary>
		/// A drive-letter path on a redirected network drive comes back in UNC form, and anything
		/// else is returned unchanged. For example, with Z: mapped to \\srv\share, "Z:\data\a.db"
		/// has a root "Z:\" of length 3, so the relative part is "data\a.db" and the result is
		/// "\\srv\share\data\a.db".
		/// </summary>
		public static string GetUNCPath(string originalPath)
		{
			StringBuilder stringBuilder = new StringBuilder(512);
			int capacity = stringBuilder.Capacity;
			if (originalPath.Length > 2 && originalPath[1] == ':')
			{
				char c = originalPath[0];
				if (('a' <= c && c <= 'z') || ('A' <= c && c <= 'Z'))
				{
					// A return of 0 means the two-character drive name is a network connection,
					// and the builder then holds its remote name.
					if (NativeMethods.WNetGetConnection(originalPath.Substring(0, 2), stringBuilder, ref capacity) == 0)
					{
						string relativePath = Path.GetFullPath(originalPath).Substring(Path.GetPathRoot(originalPath).Length);
						return Path.Combine(new string[]
						{
							stringBuilder.ToString().TrimEnd(new char[0]),
							relativePath
						});
					}
				}
			}
			return originalPath;
		}

		/// <summary>
		/// Deletes every file in the tree but leaves the folders themselves, and shows a wait
		/// cursor while it runs.
		/// </summary>
		public static void CleanFolder(DirectoryInfo oFolder)
		{
			Cursor current = Cursor.Current;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				foreach (FileInfo fileInfo in oFolder.GetFiles())
				{
					fileInfo.Delete();
				}
				foreach (DirectoryInfo directoryInfo in oFolder.GetDirectories())
				{
					FileMethods.CleanFolder(directoryInfo);
				}
				Cursor.Current = current;
			}
			catch
			{
				// The earlier cursor is restored on the failing path too, before the exception is
				// rethrown.
				Cursor.Current = current;
				throw;
			}
		}

		/// <summary>
		/// With bOverwrite false, existing target files are skipped. Any exception stops the whole
		/// copy and is shown in a message box instead of being thrown.
		/// </summary>
		public static void CopyFolder(DirectoryInfo source, DirectoryInfo destination, bool bOverwrite)
		{
			try
			{
				if (!destination.Exists)
				{
					destination.Create();
				}
				foreach (FileInfo fileInfo in source.GetFiles())
				{
					FileInfo targetFile = new FileInfo(Path.Combine(new string[]
					{
						destination.FullName,
						fileInfo.Name
					}));
					if (bOverwrite || !targetFile.Exists)
					{
						fileInfo.CopyTo(targetFile.FullName, bOverwrite);
					}
				}
				// Skipping a subfolder equal to the destination stops endless recursion when the
				// destination lies directly inside the source.
				foreach (DirectoryInfo directoryInfo in from d in source.GetDirectories()
				where !d.FullName.Equals(destination.FullName)
				select d)
				{
					FileMethods.CopyFolder(directoryInfo, new DirectoryInfo(Path.Combine(new string[]
					{
						destination.FullName,
						directoryInfo.Name
					})), bOverwrite);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Unable to copy folder from '" + source.Name + "' to '" + destination.Name + "' due to the following reason:\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}

		/// <summary>
		/// Any exception from File.Move gives false, so callers get no reason.
		/// </summary>
		public static bool RenameFile(string strOldName, string strNewName)
		{
			try
			{
				File.Move(strOldName, strNewName);
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Throws when the input is missing or the output is read-only, and replaces any existing
		/// output. The whole input is first GZip-compressed into memory and then written through an
		/// AES-CBC encryptor.
		/// </summary>
		public static void EncryptFile(string strInFile, string strOutFile)
		{
			FileInfo inputFile = new FileInfo(strInFile);
			FileInfo outputFile = new FileInfo(strOutFile);
			if (!inputFile.Exists)
			{
				throw new Exception(strInFile + " does not exist.");
			}
			if (outputFile.Exists && outputFile.IsReadOnly)
			{
				throw new Exception(strOutFile + " is read only and cannot be deleted.");
			}
			if (outputFile.Exists)
			{
				outputFile.Delete();
			}
			// The key is characters 32 to 63 of the SHA-512 hex digest of a fixed seed. Those 32
			// characters become 32 UTF-8 bytes, which gives a 256-bit AES key.
			string keyText = (from b in SHA512.Create().ComputeHash(Encoding.UTF8.GetBytes("<encryption-key-seed>"))
			select b.ToString("x2")).Aggregate((string x, string y) => x + y).Substring(32, 32);
			byte[] key = Encoding.UTF8.GetBytes(keyText);
			Aes aes = Aes.Create();
			aes.Mode = CipherMode.CBC;
			aes.IV = new byte[16];
			using (ICryptoTransform cryptoTransform = aes.CreateEncryptor(key, new byte[16]))
			{
				using (MemoryStream memoryStream = new MemoryStream())
				{
					using (FileStream fileStream = inputFile.OpenRead())
					{
						// leaveOpen keeps the memory stream usable after the GZip stream is
						// disposed. That disposal writes the final compressed bytes before
						// encryption reads the buffer.
						using (GZipStream gzipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
						{
							byte[] buffer = new byte[32768];
							int offset = 0;
							int bytesRead;
							do
							{
								// The offset wraps to 0 once the buffer is full, so later reads
								// have room again.
								if (offset == buffer.Length)
								{
									offset = 0;
								}
								bytesRead = fileStream.Read(buffer, offset, buffer.Length - offset);
								gzipStream.Write(buffer, offset, bytesRead);
								offset += bytesRead;
							}
							while (fileStream.Position < fileStream.Length);
						}
					}
					using (FileStream fileStream = outputFile.OpenWrite())
					{
						using (CryptoStream cryptoStream = new CryptoStream(fileStream, cryptoTransform, CryptoStreamMode.Write))
						{
							// GetBuffer may be longer than the data, so only Length bytes are
							// encrypted. FlushFinalBlock then writes the padded last block.
							cryptoStream.Write(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
							cryptoStream.FlushFinalBlock();
						}
					}
				}
			}
		}

		/// <summary>
		/// The result is 64 lowercase hex characters. FileShare.ReadWrite lets it hash files that
		/// others hold open for writing.
		/// </summary>
		public static string SHA256Hash(string strFileName)
		{
			string result;
			using (FileStream fileStream = File.Open(strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				result = (from b in SHA256.Create().ComputeHash(fileStream)
				select b.ToString("x2")).Aggregate((string x, string y) => x + y);
			}
			return result;
		}

		public static string SHA256Hash(byte[] bytes)
		{
			return (from b in SHA256.Create().ComputeHash(bytes)
			select b.ToString("x2")).Aggregate((string x, string y) => x + y);
		}

		/// <summary>
		/// Does nothing when the path is missing. Subfolders are always deleted, but the top folder
		/// is deleted only when deleteSelf is true.
		/// </summary>
		public static void DeleteFoldersRecursively(string path, bool deleteSelf)
		{
			if (Directory.Exists(path))
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(path);
				foreach (FileInfo fileInfo in directoryInfo.GetFiles())
				{
					fileInfo.Delete();
				}
				foreach (string subFolder in Directory.EnumerateDirectories(path))
				{
					FileMethods.DeleteFoldersRecursively(subFolder, true);
				}
				if (deleteSelf)
				{
					directoryInfo.Delete();
				}
			}
		}

		/// <summary>
		/// Makes up to five attempts, and after each Delete call polls every 100 ms, for at most
		/// eleven sleeps, until the folder is gone. An exception on the last attempt is rethrown,
		/// and a folder still present after all attempts raises an IOException.
		/// </summary>
		public static void SynchronouslyDeleteDirectory(string path, bool recursive = false)
		{
			int maxAttempts = 5;
			int maxWaitMs = 1000;
			for (int i = 0; i < maxAttempts; i++)
			{
				try
				{
					Directory.Delete(path, recursive);
					int waitedMs = 0;
					while (Directory.Exists(path) && waitedMs <= maxWaitMs)
					{
						System.Threading.Thread.Sleep(100);
						waitedMs += 100;
					}
					if (!Directory.Exists(path))
					{
						return;
					}
				}
				catch (Exception ex)
				{
					if (i == maxAttempts - 1)
					{
						throw ex;
					}
				}
			}
			throw new IOException("Directory " + path + " could not be deleted.");
		}
	}
}
