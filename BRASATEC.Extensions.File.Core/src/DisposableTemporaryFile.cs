using System;
using System.Collections.Generic;
using System.Linq;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace BRASATEC.Extensions.File.Core
{
	/// <summary>
	/// disposable temporary file implementation
	/// </summary>
	public class DisposableTemporaryFile : IDisposable
	{
		/// <summary>
		/// Holds the file created by GetTempFileName, then the renamed path if an extension was
		/// asked for. Dispose deletes every entry.
		/// </summary>
		private readonly List<string> _files;

		/// <summary>
		/// default constructor, creates a temp file and optionally adds an extension
		/// </summary>
		/// <param name="extension"></param>
		public DisposableTemporaryFile(string? extension = null)
		{
			_files = new List<string>
			{
				Path.GetTempFileName()
			};

			if (!string.IsNullOrEmpty(extension))
			{
				// GetTempFileName has already created a .tmp file on disk. The extension form is
				// only a path here and is never created, so the caller creates it.
				_files.Add(Path.ChangeExtension(_files[0], extension));
			}
		}

		/// <summary>
		/// the temporary file name (last in the list)
		/// </summary>
		public string FileName => _files.Last();
		
		/// <summary>
		/// cleanup
		/// </summary>
		public void Dispose()
		{
			// Each delete is tried on its own so one failure does not stop the rest from being
			// removed.
			foreach (var file in _files)
			{
				try
				{
					Alphaleonis.Win32.Filesystem.File.Delete(file);
				}
				catch { }
			}
			GC.SuppressFinalize(this);
		}
	}
}
