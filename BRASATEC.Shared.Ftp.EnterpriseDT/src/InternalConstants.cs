/*
 * Supplies the FTP wrapper's fixed values (default ports, the success reply code, the directory
 * entries to skip) and two kinds of helpers: log prefixes stamped with local time, and extension
 * methods that turn a caller's path into a server path. BuildRemotePathFromHomeDirectory strips a
 * leading copy of the connection's home directory, case-insensitively, before joining it back, so
 * an already-rooted path does not repeat it.
 */
using System;
using System.Text.RegularExpressions;
using BRASATEC.Shared.Ftp.Abstractions;

namespace BRASATEC.Shared.Ftp.EnterpriseDT
{
  internal static class InternalConstants
  {
    public const string LicenseKey = "YOUR-LICENSE-KEY";
    public const string LicenseOwner = "YOUR-LICENSE-OWNER";
    
    public const int DefaultSftpPort = 22;
    public const int DefaultFtpPort = 21;
    public const int DefaultFtpsImplicitPort = 990;
    public const int DefaultFtpsExplicitPort = 21;
    
    public const string FtpSuccessReturnCode = "200";
    
    public static readonly string[] DirectoryFilter = [".", ".."];

    public static string GetInfoCategory(DateTime? dateTime = null)
    {
      // A null argument means the current local time.
      dateTime ??= DateTime.Now;
      // The trailing space lets the message be appended directly.
      return $"INFO [FTPConnectionWrapper] {dateTime:d MMM yyyy HH:mm:ss.fff} ";
    }

    public static string GetWarningCategory(DateTime? dateTime = null)
    {
      dateTime ??= DateTime.Now;
      return $"WARNING [FTPConnectionWrapper] {dateTime:d MMM yyyy HH:mm:ss.fff} ";
    }

    public static string GetErrorCategory(DateTime? dateTime = null)
    {
      dateTime ??= DateTime.Now;
      return $"ERROR [FTPConnectionWrapper] {dateTime:d MMM yyyy HH:mm:ss.fff} ";
    }

    /// <summary>
    /// Paths are sent with "/" separators, whatever separator the caller built them with.
    /// </summary>
    public static string GetPathAdjustedForFtpServer(this IFtpConnection ftpConnection, string path)
    {
      // A null path comes back as null.
      return path?.Replace('\\', '/');
    }

    public static string BuildRemotePathFromHomeDirectory(this IFtpConnection ftpConnection, string path)
    {
      // If the provided path already starts with the server's home directory, remove it; it is joined back below.
      path = Regex.Replace(path, "^" + Regex.Escape(ftpConnection.HomeDirectory) + "\\b", "", RegexOptions.IgnoreCase);

      // Join the home directory and the remaining path, collapsing doubled separators.
      string path1 = ftpConnection.HomeDirectory;

      // A blank remaining path returns the home directory alone.
      if (!string.IsNullOrWhiteSpace(path))
      {
        // An empty home directory leaves the remaining path as it is.
        if (ftpConnection.HomeDirectory.Length == 0)
        {
          path1 = path;
        }
        else if (path.StartsWith("/") || ftpConnection.HomeDirectory.EndsWith("/"))
        {
          // With home "/home" and path "/data" this gives "/home/data".
          path1 += path;
        }
        else
        {
          // With home "/home" and path "data" the separator is added, giving "/home/data".
          path1 = path1 + "/" + path;
        }
      }

      return path1.Replace("//", "/");
    }
  }
}
