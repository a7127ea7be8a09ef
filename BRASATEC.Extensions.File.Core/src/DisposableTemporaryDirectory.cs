using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Path = Alphaleonis.Win32.Filesystem.Path;
using File = Alphaleonis.Win32.Filesystem.File;
using Directory = Alphaleonis.Win32.Filesystem.Directory;

namespace BRASATEC.Extensions.File.Core
{
	/// <summary>
	/// disposable temporary directory class
	/// </summary>
	public class DisposableTemporaryDirectory : IDisposable
	{
		/// <summary>
		/// default constructor which creates a temporary directory in temp host folder
		/// </summary>
		/// <param name="prefix"></param>
		public DisposableTemporaryDirectory(string? prefix = null)
		{
			// A GUID keeps the folder name unique even when many instances share one prefix. With
			// prefix "job" the name is "job_" followed by 32 hex digits.
			var name = string.IsNullOrEmpty(prefix)
				? Guid.NewGuid().ToString("N")
				: $"{prefix}_{Guid.NewGuid():N}";

			DirectoryName = Path.Combine(Path.GetTempPath(), name);
			Directory.CreateDirectory(DirectoryName);
		}

		/// <summary>
		/// the directory name
		/// </summary>
		public string DirectoryName { get; }

		/// <summary>
		/// clean up the directory
		/// </summary>
		public void Dispose()
		{
			// Failures during delete are swallowed so that a locked file inside the folder never
			// throws out of Dispose.
			try
			{
				if (Directory.Exists(DirectoryName)) {
					Directory.Delete(DirectoryName, true);
				}
			}
			catch
			{
				// ignored
			}
			GC.SuppressFinalize(this);
		}
	}
}
