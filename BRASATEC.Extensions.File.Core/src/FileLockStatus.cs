using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace BRASATEC.Extensions.File.Core
{
	[SuppressMessage("ReSharper", "UnusedMember.Global")]
	[ExcludeFromCodeCoverage]
	public static class FileLockStatus
	{
		/// <summary>
		/// whether the given file can be read
		/// </summary>
		/// <param name="fileName">file to check</param>
		/// <param name="ignoreCurrentProcess">whether to ignore any lock held by the current process</param>
		/// <returns>false when file is able to be read</returns>
		public static bool IsFileOpen(string fileName, bool ignoreCurrentProcess)
		{
			// no concurrency protection, but for simple cases it's fine
			if (ignoreCurrentProcess)
			{
				// A file loaded as a module of this process, such as its own DLL, is reported as
				// not open without probing it.
				foreach (var module in Process.GetCurrentProcess().Modules)
				{
					if (string.Compare(((ProcessModule) module).FileName, fileName, true) == 0)
					{
						return false;
					}
				}
			}

			try
			{
				// A read-only file is reported as open without trying to open it.
				if ((System.IO.File.GetAttributes(fileName) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
				{
					// FileShare.None fails with an IOException if any other handle is open, which
					// is what marks the file as in use.
					using var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
					fileStream.ReadByte();
					return false;
				}
				
				return true;
			}
			catch (IOException)
			{
				// Only IOException means locked. Other exceptions, such as access denied or file
				// not found, reach the caller.
				return true;
			}
		}
	}
}
