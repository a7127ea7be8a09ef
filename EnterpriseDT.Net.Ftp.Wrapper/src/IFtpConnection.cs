/*
 * Defines the asynchronous contract shared by the FTP, FTPS and SFTP connection classes, so
 * callers hold one disposable type whichever protocol the factory picked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using EnterpriseDT.Net.Ftp;

namespace EnterpriseDT.Net.Ftp.Wrapper
{
    #region IFtpConnection interface

    public interface IFtpConnection : IDisposable
    {
        #region Properties

        string CurrentWorkingDirectory { get; }
        string HomeDirectory { get; }
        FtpConnectionType Type { get; }
        bool IsExplicit { get; }
        bool IsWindows { get; }
        bool CanChMod { get; }
        /// <summary>
        /// In the SFTP class the setter stores each of three digits subtracted from the library
        /// defaults, and the getter subtracts again; with defaults 7,5,5, setting "644" stores
        /// "0111" and reading returns "644".
        /// </summary>
        string DefaultDirectoryPermissions { get; set; }
        string DefaultFilePermissions { get; set; }

        #endregion

        #region Methods

        Task ChangeWorkingDirectoryAsync(string remoteDirectoryPath);
        Task CloseAsync();
        Task ConnectAsync();
        Task CreateDirectoryAsync(string remoteDirectoryPath);
        Task DeleteDirectoryAsync(string remoteDirectoryPath, bool andDeleteFilesInDirectory);
        Task DeleteFileAsync(string remoteFilePath);
        Task<bool> DirectoryExistsAsync(string remoteDirectoryPath);
        Task DownloadFileAsync(string remoteFilePath, string localFilePath);
        Task DownloadStreamAsync(string remoteFilePath, Stream localFileStream);
        Task<bool> FileExistsAsync(string remoteFilePath);
        Task<IEnumerable<string>> ListDirectoryAsync(string path = "");
        /// <summary>
        /// The SFTP implementation replaces each doubled slash in every returned file's Path with a
        /// single slash.
        /// </summary>
        Task<IEnumerable<FTPFile>> ListDirectoryInfoAsync(string path = "");
        Task RenameAsync(string originalRemoteFilePath, string newRemoteFilePath);
        Task UploadByteArrayAsync(byte[] bytes, string remoteFilePath);
        Task UploadDirectoryAsync(string localDirectory, string remoteDirectory);
        Task UploadFileAsync(string localFilePath, string remoteFilePath);
        Task UploadStreamAsync(Stream localFileStream, string remoteFilePath);
        /// <summary>
        /// The SFTP implementation sends the permissions and path as a SITE CHMOD command.
        /// </summary>
        Task ChangeModeAsync(string permissions, string remoteFilePath);

        #endregion
    }

    #endregion
}
