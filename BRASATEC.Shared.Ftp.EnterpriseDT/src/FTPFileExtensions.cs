/*
 * Copies a library FTPFile listing entry into the shared FtpFileInfo, and leaves Permissions null
 * when the entry's permission string is null or empty.
 */
using EnterpriseDT.Net.Ftp;
using BRASATEC.Shared.Ftp.Abstractions;

namespace BRASATEC.Shared.Ftp.EnterpriseDT
{
  internal static class FTPFileExtensions
  {
    public static FtpFileInfo ToFtpFileInfo(this FTPFile file)
    {
      return new FtpFileInfo
      {
        FileName = file.Name,
        Path = file.Path,
        IsDirectory = file.Dir,
        IsLink = file.Link,
        Permissions = string.IsNullOrEmpty(file.Permissions) ? null : new UnixFilePermissions(file.Permissions)
      };
    }
  }
}
