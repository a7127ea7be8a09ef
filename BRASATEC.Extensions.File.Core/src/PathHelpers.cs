using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Path = Alphaleonis.Win32.Filesystem.Path;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using Alphaleonis.Win32.Filesystem;

namespace BRASATEC.Extensions.File.Core
{
	/// <summary>
	/// various path helper functions
	/// </summary>
	public class PathHelpers
	{
		[DllImport("mpr.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern int WNetGetConnection([MarshalAs(UnmanagedType.LPTStr)] string localname, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder remoteName, ref int length);

		/// <summary>
		/// convert an absolute file path (filePath) into a path relative to sourcePath
		/// </summary>
		/// <param name="sourcePath"></param>
		/// <param name="filePath"></param>
		/// <returns></returns>
		/// <remarks>the source path from which to compute relative path information</remarks>
		/// <exception cref="UriFormatException">
		/// source path is not an absolute path and/or filePath is not a valid partial path to sourcePath file
		/// </exception>
		public static string ToRelativePath(string sourcePath, string filePath)
		{
			try
			{
				var sourceUri = new Uri(sourcePath);
				// MakeRelativeUri escapes some characters, so common escapes are turned back into
				// text and slashes into backslashes. Base "C:\a\b.txt" with file "C:\a\c\d.txt"
				// gives "c\d.txt".
				var result = sourceUri
					.MakeRelativeUri(new Uri(filePath))
					.OriginalString
					.Replace("%2f", "/")
					.Replace("%2F", "/")
					.Replace("%20", " ")
					.Replace('/', '\\');

				return result;
			}
			catch (UriFormatException ex)
			{
				Trace.WriteLine($"UriFormatException in ToRelativePath: {ex}");
				// The exception is rethrown with both inputs in the message for diagnosis. The
				// original exception is only included as text.
				throw new UriFormatException($"Could not convert to a relative path.\n\tSource: {sourcePath}\n\tFile: {filePath}\n\tError: {ex}");
			}
		}

		/// <summary>
		/// converts a relative file path (filePath) to an absolute path given the source path file (sourcePath)
		/// </summary>
		/// <param name="sourcePath"></param>
		/// <param name="filePath"></param>
		/// <returns></returns>
		/// <exception cref="UriFormatException">
		/// source path is not an absolute path and/or filePath is not a valid partial path to sourcePath file
		/// </exception>
		public static string ToAbsolutePath(string sourcePath, string filePath)
		{
			try
			{
				var sourceUri = new Uri(sourcePath);
				var filePathUri = new Uri(sourceUri, filePath);
				var result = filePathUri
					.GetComponents(UriComponents.AbsoluteUri, UriFormat.SafeUnescaped)
					.Replace("file:///", "")
					.Replace("file:", "")
					.Replace("%2f", "/")
					.Replace("%2F", "/")
					.Replace("%20", " ")
					.Replace('/', '\\');

				return result;
			}
			catch (UriFormatException ex)
			{
				Trace.WriteLine($"UriFormatException in ToAbsolutePath: {ex}");
				throw new UriFormatException($"Could not convert to an absolute path.\n\tSource: {sourcePath}\n\tFile: {filePath}\n\tError: {ex}");
			}
		}

		/// <summary>
		/// determine whether the given path has folder contents
		/// </summary>
		/// <param name="path"></param>
		/// <returns>true if there are directories or files in the given path</returns>
		public static bool HasFolderContents(string path)
		{
			if (!Directory.Exists(path))
			{
				return false;
			}

			var di = new DirectoryInfo(path);

			// An empty but existing folder returns false, the same as a missing one.
			return di.GetDirectories()?.Length > 0 || di.GetFiles()?.Length > 0;
		}

		/// <summary>
		/// delete all contents of the specified folder
		/// </summary>
		/// <param name="path"></param>
		public static void EmptyFolderContents(string path)
		{
			var di = new DirectoryInfo(path);

			// clear out files
			foreach (var file in di.GetFiles())
			{
				// Files go first, then each subfolder is deleted recursively. The root folder
				// itself is kept.
				file.Delete();
			}

			// clear out folders recursively
			foreach (var sub in di.GetDirectories())
			{
				sub.Delete(true);
			}
		}

		/// <summary>
		/// attempts to get the uniform naming convention path for the host
		/// </summary>
		/// <param name="originalPath"></param>
		/// <returns></returns>
		public static string GetUNCPath(string originalPath)
		{
			// size is passed by ref. The API can change it to the length it needs, and a name
			// longer than 512 leaves the original path returned.
			var sb = new StringBuilder(512);
			var size = sb.Capacity;

			// Only drive-letter paths like "X:..." are looked up. UNC and relative paths come back
			// unchanged.
			if (originalPath.Length > 2 && originalPath[1] == ':')
			{
				var c = originalPath[0];
				if ('a' <= c && c <= 'z' || 'A' <= c && c <= 'Z')
				{
					var error = WNetGetConnection(originalPath.Substring(0, 2), sb, ref size);

					if (error == 0)
					{
						// The drive root is cut off and the rest is joined to the share.
						// "Z:\dir\f.txt" on \\srv\share gives \\srv\share\dir\f.txt.
						var path = Path.GetFullPath(originalPath).Substring(Path.GetPathRoot(originalPath).Length);
						return Path.Combine(sb.ToString().TrimEnd(), path);
					}
				}
			}

			// This is also the fallback when the drive is not a mapped network drive and the
			// lookup returns an error.
			return originalPath;
		}

		/// <summary>
		/// converts the specified path (if needed) into a long path, allowing
		/// for > 260 character paths
		/// </summary>
		/// <param name="originalPath"></param>
		/// <returns></returns>
		public static string ToLongPath(string originalPath)
		{
			if (originalPath.StartsWith(@"\\?\"))
			{
				return originalPath;
			}

			// The prefix is only added. Relative or UNC paths are not normalised, so a UNC path
			// would need the \\?\UNC\ form instead.
			return @"\\?\" + originalPath;
		}

		/// <summary>
		/// generate a unique (guid name) folder in the host's temp folder
		/// </summary>
		/// <returns></returns>
		public static string GetUniqueTempFolder()
		{
			var tempPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(tempPath);
			return tempPath;
		}

		/// <summary>
		/// recursively copy the files from a source folder to a destination folder
		/// </summary>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		/// <param name="overwrite"></param>
		public static void CopyFolder(string source, string destination, bool overwrite)
		{
			// FailIfExists makes the copy throw on the first file that already exists at the
			// destination.
			Directory.Copy(source, destination, overwrite ? CopyOptions.None : CopyOptions.FailIfExists);
		}

		/// <summary>
		/// copy the folder and all sub-folders/files, skipping files that already exist
		/// </summary>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		public static void CopyFolderIfNotExists(string source, string destination)
		{
			// does source folder exist?
            if (!Directory.Exists(source))
            {
                return;
            }

			// does destination folder exist?
            if (!Directory.Exists(destination))
            {
                Directory.CreateDirectory(destination);
            }

            var sourceInfo = new DirectoryInfo(source);

            // copy only files that do not exist at the destination
            foreach (var file in sourceInfo.GetFiles()) 
            {
                var destinationFile = Path.Combine(destination, file.Name);
                if (!System.IO.File.Exists(destinationFile))
                {
                    file.CopyTo(destinationFile);
                }
            }

            // recursively copy sub-folders.  no 'if exists' check because this
            // recursion might hit files that need to be copied
            foreach (var sourceChildFolder in sourceInfo.GetDirectories()) 
            {
                var subDestination = Path.Combine(destination, sourceChildFolder.Name);
                // Existing subfolders are still entered so that files missing deeper down get
                // copied.
                CopyFolderIfNotExists(sourceChildFolder.FullName, subDestination);
            }
        }

        /// <summary>
        /// attempt to delete the given directory, ignoring exceptions
        /// </summary>
        /// <param name="path"></param>
        /// <param name="recursive"></param>
        /// <returns></returns>
        public static bool TryDeleteDirectory(string path, bool recursive = true)
        {
            const int maxAttempts = 5;
            const int maxWaitTime = 1000;
            const int defaultWaitTime = 100;

            // Delete can return before the folder is gone, for example while other handles are
            // being closed. So existence is polled for about 1.1 s per attempt, over up to 5
            // attempts.
            for (var i = 0; i < maxAttempts; i++)
            {
	            try
	            {
		            Directory.Delete(path, recursive);
		            var total = 0;
		            while (Directory.Exists(path) && total <= maxWaitTime)
		            {
			            Thread.Sleep(defaultWaitTime);
			            total += defaultWaitTime;
		            }

		            if (!Directory.Exists(path))
		            {
			            return true;
		            }
	            }
	            catch (Exception ex)
	            {
		            // Exceptions are only traced so the next attempt can run. After the last
		            // attempt the method returns false and does not throw.
		            Trace.WriteLine($"TryDeleteDirectory failed: {ex}");
	            }
            }

            return false;
        }
	}
}
