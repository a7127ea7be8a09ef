/*
 * Copies and deletes directory trees through the AlphaFS filesystem API. MergeFolders checks that
 * the source exists and creates the destination, then calls the string CopyFolder. That method
 * runs the recursive DirectoryInfo overload and turns any failure into one message.
 * SynchronouslyDeleteDirectory retries deletion and waits until the directory is actually gone.
 */
using Alphaleonis.Win32.Filesystem;
using System;
using System.Linq;
using System.Threading;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
	[Obsolete("Try to refactor these out")]
	public static class FolderHelpers
	{
		public static void MergeFolders(string sourceFolder, string destinationFolder)
		{
			if (!Alphaleonis.Win32.Filesystem.Directory.Exists(sourceFolder))
			{
				throw new Exception(
					$"The following source folder could not be merged because the folder specified does not exist.\n\n{sourceFolder}");
			}

			try
			{
				Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(destinationFolder);
			}
			catch
			{
				throw new Exception(
					$"The following destination folder could not be merged because the folder could not be created.\n\n{destinationFolder}");
			}

			// Passing false keeps files already in the destination, so only missing files are
			// added.
			CopyFolder(sourceFolder, destinationFolder, false);
		}

		public static void CopyFolder(string source, string destination, bool overwrite)
		{
			try
			{
				CopyFolder(new DirectoryInfo(source), new DirectoryInfo(destination), overwrite);
			}
			catch (Exception ex)
			{
				throw new Exception($"Unable to copy folder from '{source}' to '{destination}' due to the following reason:\n\n{ex.Message}");
			}
		}

		public static void SynchronouslyDeleteDirectory(string path, bool recursive = false)
		{
			int numberOfTries = 5;
			int maxMilliSecondsToWaitForDeletion = 1000;

			for (int attempt = 0; attempt < numberOfTries; attempt++)
			{
				try
				{
					Alphaleonis.Win32.Filesystem.Directory.Delete(path, recursive);

					// Polls every 100 ms while the directory still exists; since the check allows
					// 0 through 1000, up to eleven sleeps (about 1.1 s) happen per attempt.
					for (int totalMilliSecondsWaited = 0;
						Alphaleonis.Win32.Filesystem.Directory.Exists(path) && totalMilliSecondsWaited <= maxMilliSecondsToWaitForDeletion;
						totalMilliSecondsWaited += 100)
					{
						Thread.Sleep(100);
					}

					if (!Alphaleonis.Win32.Filesystem.Directory.Exists(path))
					{
						return;
					}
				}
				catch (Exception e)
				{
					// If Delete has already failed numberOfTries times, then give up.
					if (attempt == numberOfTries - 1)
					{
						throw e;
					}
				}
			}

			// Reached only when the final attempt deleted without throwing but the directory still
			// existed after polling.
			throw new System.IO.IOException($"Directory {path} could not be deleted.");
		}

		static internal void CopyFolder(DirectoryInfo source, DirectoryInfo destination, bool overwrite)
		{
			if (!destination.Exists)
			{
				destination.Create();
			}

			// Copy all files.
			var files = source.GetFiles();
			foreach (Alphaleonis.Win32.Filesystem.FileInfo file in files)
			{
				string newFilePath = Path.Combine(destination.FullName, file.Name);
				// When overwrite is false, existing targets are skipped rather than making CopyTo
				// fail on them.
				if (overwrite || !File.Exists(newFilePath))
				{
					file.CopyTo(newFilePath, overwrite);
				}
			}

			// Copy all subfolders.
			var subfolders = source.GetDirectories()
								.Where(d => !d.FullName.Equals(destination.FullName));
			// Excluding the destination stops endless recursion when the destination lies inside
			// the source.
			foreach (Alphaleonis.Win32.Filesystem.DirectoryInfo subfolder in subfolders)
			{
				// Each subfolder maps to a same-named folder under the destination, which the
				// recursive call creates if it is missing.
				CopyFolder(subfolder,
					new DirectoryInfo(Path.Combine(destination.FullName, subfolder.Name)),
					overwrite);
			}
		}
	}
}
