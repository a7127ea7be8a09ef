/*
 * Holds one remote listing entry, as returned by IFtpConnection.ListDirectoryInfoAsync, with its
 * name, path, directory and link flags, and parsed permissions.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Shared.Ftp.Abstractions
{
    [ExcludeFromCodeCoverage]
    public class FtpFileInfo
    {
        public string FileName { get; set; }
        public string Path { get; set; }
        public bool IsDirectory { get; set; }
        public bool IsLink { get; set; }
        public UnixFilePermissions Permissions { get; set; }
    }
}
