using EnterpriseDT.Net.Ftp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Abstractions
{
    public interface IFtpConnection : IDisposable
    {
        #region Properties

        /// <summary>
        ///     Gets the current working directory that the user is placed at each time they connect.
        /// </summary>
        string CurrentWorkingDirectory { get; }

        /// <summary>
        ///     Gets the home directory that the user is placed at each time they connect.
        /// </summary>
        string HomeDirectory { get; }

        /// <summary>
        ///     Gets the FTP Connection type.
        /// </summary>
        FtpConnectionType Type { get; }

        /// <summary>
        ///     Gets a boolean that indicates if protocol is happening with SSL or not.
        /// </summary>
        bool IsExplicit { get; }

        /// <summary>
        ///     Gets a boolean that indicates if the server is at IIS or not.
        /// </summary>
        bool IsWindows { get; }

        /// <summary>
        ///     Gets a boolean that indicates if the server supports changing file permissions with chmod or not.
        /// </summary>
        bool CanChMod { get; }

        /// <summary>
        ///     Gets or sets the default directory permissions to be used when making a directory.
        /// </summary>
        string DefaultDirectoryPermissions { get; set; }

        /// <summary>
        ///     Gets or sets the default file permissions to be used when uploading a file.
        /// </summary>
        string DefaultFilePermissions { get; set; }

        #endregion

        #region Methods

        /// <summary>
        ///     Changes the file permissions on a remote file or directory.
        /// </summary>
        /// <param name="permissions">The octal permission string to set on the file or directory, such as 777.</param>
        /// <param name="remoteFilePath">The file or directory to change the permissions on.</param>
        /// <returns>A Task to handle the asynchronous operation.</returns>
        Task ChangeModeAsync(string permissions, string remoteFilePath);

        /// <summary>
        ///     Changes the current working directory to the path specified.
        /// </summary>
        /// <param name="remoteDirectoryPath">The directory path that will become the new current working directory.</param>
        /// <returns>A Task to handle the asynchronous operation.</returns>
        Task ChangeWorkingDirectoryAsync(string remoteDirectoryPath);

        /// <summary>
        ///     Closes the FTP connection to the server.
        /// </summary>
        /// <returns>A Task to handle the asynchronous operation.</returns>
        Task CloseAsync();

        /// <summary>
        ///     Connects & logs in to the FTP server.
        ///     Will automatically switch to the ASCII transfer mode regardless of the TransferMode specified because
        ///     that is our default transfer mode.
        /// </summary>
        /// <returns>A Task to handle the asynchronous operation.</returns>
        Task ConnectAsync();

        /// <summary>
        ///     Creates a remote directory.
        /// </summary>
        /// <param name="remoteDirectoryPath">The path of the dir to create.</param>
        /// <returns>A task the handles the async operation.</returns>
        Task CreateDirectoryAsync(string remoteDirectoryPath);

        /// <summary>
        ///     Removes a remote directory.
        /// </summary>
        /// <param name="remoteDirectoryPath">The path of the dir to delete.</param>
        /// <param name="andDeleteFilesInDirectory">A flag to recursively remove dir contents with it's attached files before deleting the dir.</param>
        /// <returns>A task the handles the async operation.</returns>
        Task DeleteDirectoryAsync(string remoteDirectoryPath, bool andDeleteFilesInDirectory);

        /// <summary>
        ///     Deletes a remote file.
        /// </summary>
        /// <param name="remoteFilePath">The path of file on the remote server to delete.</param>
        /// <returns>A task the handles the async operation.</returns>
        Task DeleteFileAsync(string remoteFilePath);

        /// <summary>
        ///     Checks if a directory exists on the remote server. Will return false if the
        ///     file specified exists but is not a directory i.e. \server\aFile.txt exists
        ///     and you call this method on \server\aFile.txt/ it will return false because
        ///     the specified path is not a directory.
        /// </summary>
        /// <param name="remoteDirectoryPath">The path to the remote directory.</param>
        /// <returns>True if the directory exists, otherwise false.</returns>
        Task<bool> DirectoryExistsAsync(string remoteDirectoryPath);

        /// <summary>
        ///     Get a file from the remote server.
        /// </summary>
        /// <param name="remoteFilePath">The remote file.</param>
        /// <param name="localFilePath">The local file that will be written from the contents of the remote file.</param>
        /// <returns>A task that handles the async operation.</returns>
        Task DownloadFileAsync(string remoteFilePath, string localFilePath);

        /// <summary>
        ///     Get a file from the remote server.
        /// </summary>
        /// <param name="remoteFilePath">The remote file.</param>
        /// <param name="localFileStream">The local file stream that will be written from the contents of the remote file.</param>
        /// <returns>A task that handles the async operation.</returns>
        Task DownloadStreamAsync(string remoteFilePath, Stream localFileStream);

        /// <summary>
        ///     Checks if a file exists on the remote server. Will return false if the
        ///     path specified is not on the remote file system.
        /// </summary>
        /// <param name="remoteFilePath">The remote file or directory path to check for.</param>
        /// <returns>A Task to handle the asynchronous operation.</returns>
        Task<bool> FileExistsAsync(string remoteFilePath);

        /// <summary>
        ///     Returns a list of the file names from a remote directory as string paths.
        /// </summary>
        /// <param name="path">The path to the directory to list. An empty path will use the current directory (via DIR command).</param>
        /// <returns>A Task of an IEnumerable of file and folder names as strings.</returns>
        /// <exception cref="FtpException">New way to communicate with errors that any of the FTP classes might encounter in their use of the underlying EDT API.</exception>
        Task<IEnumerable<string>> ListDirectoryAsync(string path = "");

        /// <summary>
        ///     Returns a list of remote directory or file information of each file in the supplied directory.
        ///     An empty path will use the current directory (via DIR command).
        /// </summary>
        /// <param name="path">The path to the directory to list.</param>
        /// <returns>An enumerable of FTPFiles with remote additional information.</returns>
        /// <exception cref="FtpException">New way to communicate with errors that any of the FTP classes might encounter in their use of the underlying EDT API.</exception>
        Task<IEnumerable<FTPFile>> ListDirectoryInfoAsync(string path = "");

        /// <summary>
        ///     Rename a file or empty directory on the server.
        /// </summary>
        /// <param name="originalRemoteFilePath">The current file or directory to change.</param>
        /// <param name="newRemoteFilePath">The name to change the file or directory to.</param>
        /// <returns>A task the handles the async operation.</returns>
        Task RenameAsync(string originalRemoteFilePath, string newRemoteFilePath);

        /// <summary>
        ///     Creates and writes a byte array to the remote server.
        /// </summary>
        /// <param name="bytes">The byte array that will be put to the remote file.</param>
        /// <param name="remoteFilePath">The remote file that will be created or overwritten using the local stream.</param>
        /// <returns>A task that handles the async operation.</returns>
        Task UploadByteArrayAsync(byte[] bytes, string remoteFilePath);

        /// <summary>
        ///     Transfers all files from one the local directory to the remote directory using the FTP connection.
        /// </summary>
        /// <param name="localDirectory">The local directory in which the files and subdirectories will be uploaded from.</param>
        /// <param name="remoteDirectory">The remote directory in which the files and subdirectories will be uploaded to.</param>
        /// <returns>A task the handles the async operation.</returns>
        Task UploadDirectoryAsync(string localDirectory, string remoteDirectory);

        /// <summary>
        ///     Puts a file from local to the remote server.
        /// </summary>
        /// <param name="localFilePath">The local file that will be put to the remote file.</param>
        /// <param name="remoteFilePath">The remote file that will be created or overwritten using the local file.</param>
        /// <returns>A task the handles the async operation.</returns>
        Task UploadFileAsync(string localFilePath, string remoteFilePath);

        /// <summary>
        ///     Reads a stream from a file on the remote server.
        /// </summary>
        /// <param name="localFileStream">The local file stream that will be put to the remote file.</param>
        /// <param name="remoteFilePath">The remote file that will be created or overwritten using the local stream.</param>
        /// <returns>A Task to handle the asynchronous operation.</returns>
        Task UploadStreamAsync(Stream localFileStream, string remoteFilePath);

        #endregion
    }
}
