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

		public static string GetUNCPath(string originalPath)
		{
			StringBuilder stringBuilder = new StringBuilder(512);
			int capacity = stringBuilder.Capacity;
			if (originalPath.Length > 2 && originalPath[1] == ':')
			{
				char c = originalPath[0];
				if (('a' <= c && c <= 'z') || ('A' <= c && c <= 'Z'))
				{
					if (NativeMethods.WNetGetConnection(originalPath.Substring(0, 2), stringBuilder, ref capacity) == 0)
					{
						string text = Path.GetFullPath(originalPath).Substring(Path.GetPathRoot(originalPath).Length);
						return Path.Combine(new string[]
						{
							stringBuilder.ToString().TrimEnd(new char[0]),
							text
						});
					}
				}
			}
			return originalPath;
		}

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
				Cursor.Current = current;
				throw;
			}
		}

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
					FileInfo fileInfo2 = new FileInfo(Path.Combine(new string[]
					{
						destination.FullName,
						fileInfo.Name
					}));
					if (bOverwrite || !fileInfo2.Exists)
					{
						fileInfo.CopyTo(fileInfo2.FullName, bOverwrite);
					}
				}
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
				MessageBox.Show(string.Concat(new string[]
				{
					"Unable to copy folder from '",
					source.Name,
					"' to '",
					destination.Name,
					"' due to the following reason:\n\n",
					ex.Message
				}), "Lighthouse Studio", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}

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

		public static void EncryptFile(string strInFile, string strOutFile)
		{
			FileInfo fileInfo = new FileInfo(strInFile);
			FileInfo fileInfo2 = new FileInfo(strOutFile);
			if (!fileInfo.Exists)
			{
				throw new Exception(strInFile + " does not exist.");
			}
			if (fileInfo2.Exists && fileInfo2.IsReadOnly)
			{
				throw new Exception(strOutFile + " is read only and cannot be deleted.");
			}
			if (fileInfo2.Exists)
			{
				fileInfo2.Delete();
			}
			string s = (from b in SHA512.Create().ComputeHash(Encoding.UTF8.GetBytes("<encryption-key-seed>"))
			select b.ToString("x2")).Aggregate((string x, string y) => x + y).Substring(32, 32);
			byte[] key = Encoding.UTF8.GetBytes(s);
			Aes aes = Aes.Create();
			aes.Mode = CipherMode.CBC;
			aes.IV = new byte[16];
			using (ICryptoTransform cryptoTransform = aes.CreateEncryptor(key, new byte[16]))
			{
				using (MemoryStream memoryStream = new MemoryStream())
				{
					using (FileStream fileStream = fileInfo.OpenRead())
					{
						using (GZipStream gzipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
						{
							byte[] array = new byte[32768];
							int num = 0;
							int num2;
							do
							{
								if (num == array.Length)
								{
									num = 0;
								}
								num2 = fileStream.Read(array, num, array.Length - num);
								gzipStream.Write(array, num, num2);
								num += num2;
							}
							while (fileStream.Position < fileStream.Length);
						}
					}
					using (FileStream fileStream = fileInfo2.OpenWrite())
					{
						using (CryptoStream cryptoStream = new CryptoStream(fileStream, cryptoTransform, CryptoStreamMode.Write))
						{
							cryptoStream.Write(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
							cryptoStream.FlushFinalBlock();
						}
					}
				}
			}
		}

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

		public static void DeleteFoldersRecursively(string path, bool deleteSelf)
		{
			if (Directory.Exists(path))
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(path);
				foreach (FileInfo fileInfo in directoryInfo.GetFiles())
				{
					fileInfo.Delete();
				}
				foreach (string path2 in Directory.EnumerateDirectories(path))
				{
					FileMethods.DeleteFoldersRecursively(path2, true);
				}
				if (deleteSelf)
				{
					directoryInfo.Delete();
				}
			}
		}

		public static void SynchronouslyDeleteDirectory(string path, bool recursive = false)
		{
			int num = 5;
			int num2 = 1000;
			for (int i = 0; i < num; i++)
			{
				try
				{
					Directory.Delete(path, recursive);
					int num3 = 0;
					while (Directory.Exists(path) && num3 <= num2)
					{
						System.Threading.Thread.Sleep(100);
						num3 += 100;
					}
					if (!Directory.Exists(path))
					{
						return;
					}
				}
				catch (Exception ex)
				{
					if (i == num - 1)
					{
						throw ex;
					}
				}
			}
			throw new IOException("Directory " + path + " could not be deleted.");
		}
	}
}
