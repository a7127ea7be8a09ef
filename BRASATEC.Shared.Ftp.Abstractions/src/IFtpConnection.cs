/*
 * Defines one remote file-server session over FTP, FTPS or SFTP. It exposes server traits and
 * directory state, then async operations for connecting, listing, transfer, permissions, renaming,
 * deleting and closing. It extends IDisposable, so whoever holds a connection must dispose it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRASATEC.Shared.Ftp.Abstractions
{
    public interface IFtpConnection : IDisposable
    {
        FtpConnectionType Type { get; }

        bool IsWindows { get; }

        bool CanChMod { get; }

        string HomeDirectory { get; }

        string CurrentWorkingDirectory { get; }

        Task ConnectAsync();

        Task ChangeWorkingDirectoryAsync(string remoteDirectoryPath);

        Task<IEnumerable<FtpFileInfo>> ListDirectoryInfoAsync(string path);

        Task CreateDirectoryAsync(string remoteDirectoryPath, string permissions = null);

        Task UploadFileAsync(string localFilePath, string remoteFilePath, string permissions = null);

        Task DownloadFileAsync(string remoteFilePath, string localFilePath);

        /// <summary>
        /// FtpConnectionExtensions adds an overload that turns a UnixFilePermissions into its
        /// three-digit octal string before calling this.
        /// </summary>
        Task ChangeModeAsync(string remoteFilePath, string permissions);

        Task RenameAsync(string originalRemoteFilePath, string newRemoteFilePath);

        Task DeleteDirectoryAsync(string remoteDirectoryPath, bool andDeleteFilesInDirectory);

        Task DeleteFileAsync(string remoteFilePath);

        Task CloseAsync();
    }
}
