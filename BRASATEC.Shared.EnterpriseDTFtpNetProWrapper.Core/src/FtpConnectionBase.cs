using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Util.Debug;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Core
{
    /// <summary>
    /// Base class for FTP connections.
    /// </summary>
    public abstract class FtpConnectionBase : IFtpConnection
    {
        private const int KeepLogFileCount = 10;

        /// <summary>
        /// Determines which concrete <see cref="IFtpConnection" /> implementation instance.
        /// </summary>
        public abstract FtpConnectionType Type { get; }

        /// <summary>
        /// Is SSH connection (if not, uses FTPS).
        /// </summary>
        public abstract bool IsExplicit { get; }

        /// <summary>
        /// Windows permissions format (ACLs) vs *NIX.
        /// </summary>
        public abstract bool IsWindows { get; }

        /// <summary>
        /// Server supports changing directory/file mode.
        /// </summary>
        public abstract bool CanChMod { get; }

        /// <summary>
        /// Is not defined for external use as the underlying library does not also have this.
        /// However it is a commonly used parameter, and could potentially be useful outside this library.
        /// </summary>
        protected SecureFTPConnection Connection { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FtpConnectionBase"/> class.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="serverAddress">The server address.</param>
        /// <param name="port">The port.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="loggingDirectory">The directory to write the logging file to.  If null or empty, logging isn't enabled.</param>
        /// <param name="logPrefix">The Prefix of the Log (e.g., 'Desktop'), used to clean up.  If null, will default to GetEntryAssembly().GetName().Name .</param>
        public FtpConnectionBase(string username, string password, string serverAddress,
            int port, int timeout, string loggingDirectory, string logPrefix)
        {
            // CloseStreamsAfterTransfer is off, so streams passed to DownloadStreamAsync and
            // UploadStreamAsync stay open and remain the caller's to dispose. Both UTF-8 encodings
            // are built without a byte order mark, so their preamble is empty.
            var secureFtpConnection = new SecureFTPConnection
            {
                // NOTE: Binary works fine for ASCII files.
                // But in the future, we may want to add switching between "Auto", "Ascii" & "Binary"
                TransferType = FTPTransferType.BINARY,
                Timeout = timeout,
                AutoLogin = true,
                AutoFeatures = true,
                CloseStreamsAfterTransfer = false,
                CommandEncoding = new UTF8Encoding(false),
                DataEncoding = new UTF8Encoding(false),

                // By default will send a command after idle for 1 minute
                KeepAliveIdle = true,

                // Events slows transfer (or at least logging, etc).
                EventsEnabled = false,

                // License
                LicenseKey = "YOUR_LICENSE_KEY",
                LicenseOwner = "YOUR_LICENSE_OWNER",
                ServerPort = port,
                ServerAddress = serverAddress,
                UserName = username,
                Password = password,
            };

            // Connection must be assigned before the settings below, which all go through it.
            Connection = secureFtpConnection;

            // Obviously does not work with SFTP
            Connection.ConcurrentTransferSettings.AutoRequeue = true;
            // Transfers may use up to 8 pooled connections that are reused between transfers, with
            // the main connection as the fallback.
            Connection.ConcurrentTransferSettings.Enabled = true;
            Connection.ConcurrentTransferSettings.FallBackToMainConnection = true;
            Connection.ConcurrentTransferSettings.PoolMode = PoolMode.Reuse;
            Connection.ConcurrentTransferSettings.MaxConnections = 8;

            // Just in case an SFTP server does ZLib
            Connection.CompressionPreferred = true;

            // Logging is set up only for a non-empty directory; null and "" both skip it, along
            // with the log cleanup.
            if (!String.IsNullOrEmpty(loggingDirectory))
            {
                // Only null falls back to the entry assembly name. An empty prefix is used as
                // given, and cleanup then matches any file named " FTP *.log" in the folder.
                if (logPrefix == null) { logPrefix = Assembly.GetEntryAssembly().GetName().Name; }

                // CreateDirectory does nothing when the folder already exists, so later runs reuse
                // it.
                Directory.CreateDirectory(loggingDirectory);

                // UTC keeps the timestamp in the file name independent of the machine's time zone.
                var dt = DateTime.UtcNow;
                var logFilePath = Path.Combine(loggingDirectory,
                    logPrefix + " FTP " + dt.ToFilenameFriendlyString() + ".log");

                // Logger is static, so this level and appender apply to every connection in the
                // process, not just this instance.
                Logger.CurrentLevel = Level.DEBUG;
                Logger.AddAppender(new FileAppender(logFilePath));

                // Keep last 10 log files...
                var directoryInfo = new DirectoryInfo(loggingDirectory);
                // Ordering newest first by last write time and skipping 10 keeps the 10 most
                // recent files with this prefix; older ones are deleted. The pattern is tied to
                // the prefix, so logs with other prefixes in the same folder are untouched.
                foreach (var fileInfo in directoryInfo.EnumerateFiles(logPrefix + " FTP *.log").OrderByDescending(
                    fi => fi.LastWriteTimeUtc).Skip(KeepLogFileCount))
                {
                    // A file that can't be deleted, for example one still open elsewhere, is
                    // skipped so cleanup never stops the constructor.
                    try
                    {
                        fileInfo.Delete();
                    }
                    catch
                    {
                        // Meh.  Just ignore if errors...
                    }
                }
            }

            // https://stackoverflow.com/a/19575346
            var defaultWebProxy = WebRequest.DefaultWebProxy;
            Uri uri;
            if (serverAddress.StartsWith("ftp://", StringComparison.InvariantCultureIgnoreCase) ||
                serverAddress.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase) ||
                serverAddress.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase))
            {
                uri = new Uri(serverAddress);
            }
            else
            {
                uri = new Uri("ftp://" + serverAddress);
            }

            var proxyUri = defaultWebProxy.GetProxy(uri);
            // GetProxy returns the destination itself when no proxy applies, so a different URI
            // means the system proxy is in use. Uri's != compares values, not references.
            if (proxyUri != uri)
            {
                var logger = Logger.GetLogger(typeof(FileAppender));
                logger.Log(Level.INFO, "Using proxy server");
                string proxyUsername = null;
                string proxyPassword = null;
                var credentials = defaultWebProxy.Credentials;
                if (credentials != null)
                {
                    // Only credentials registered for Basic authentication are looked up. Without
                    // them the proxy gets just its address and port.
                    var credential = credentials.GetCredential(proxyUri, "Basic");
                    if (credential != null)
                    {
                        proxyUsername = credential.UserName;
                        proxyPassword = credential.Password;
                    }
                }

                Connection.ProxySettings.ProxyAddress = proxyUri.Host;
                Connection.ProxySettings.ProxyPort = proxyUri.Port;
                logger.Log(Level.INFO, "Proxy server address: {0}", proxyUri.Host);
                logger.Log(Level.INFO, "Proxy server port: {0}", proxyUri.Port);
                if (!String.IsNullOrEmpty(proxyUsername))
                {
                    Connection.ProxySettings.UserName = proxyUsername;
                    logger.Log(Level.INFO, "Proxy server username: {0}", proxyUsername);
                }

                if (!String.IsNullOrEmpty(proxyPassword))
                {
                    Connection.ProxySettings.Password = proxyPassword;
                    // Only a masked placeholder is logged, never the password itself.
                    logger.Log(Level.DEBUG, "Proxy server password: {0}", "********");
                }

                // The target server's host, not the proxy's, is given as the public address.
                Connection.ProxySettings.PublicProxyAddress = uri.Host;
                logger.Log(Level.INFO, "PublicProxyAddress: {0}", uri.Host);
            }
        }

        /// <summary>
        /// Maps a path onto the server home directory without prefixing it twice. A leading copy of
        /// HomeDirectory is removed only when a word boundary follows it, and the match ignores
        /// case. With home "/home/u", "/home/u/a.txt" becomes "/a.txt" and then "/home/u/a.txt".
        /// "/home/user/a.txt" is left intact and becomes "/home/u/home/user/a.txt". HomeDirectory
        /// must not be null, since Regex.Escape throws on null.
        /// </summary>
        protected string BuildRemotePathFromHomeDirectory(string path)
        {
            // Don't double-prepend the server directory...
            path = new Regex("^" + Regex.Escape(HomeDirectory) + "\\b", RegexOptions.IgnoreCase).Replace(path, "");

            var remotePath = HomeDirectory;
            // With an empty home directory the path is used as given, whether relative or
            // absolute.
            if (HomeDirectory.Length == 0)
            {
                remotePath = path;
            }
            else if (path.StartsWith("/") || HomeDirectory.EndsWith("/"))
            {
                remotePath += path;
            }
            else
            {
                remotePath += "/" + path;
            }

            // Collapses the doubled separator left at the join. For example, "/home/u/" plus
            // "/a.txt" gives "/home/u//a.txt", which becomes "/home/u/a.txt".
            return remotePath.Replace("//", "/");
        }

        /// <summary>
        /// Gets the current working directory.
        /// </summary>
        /// <value>
        /// The current working directory.
        /// </value>
        public string CurrentWorkingDirectory => Connection.ServerDirectory;

        /// <summary>
        /// Gets the home directory.
        /// </summary>
        /// <value>
        /// The home directory.
        /// </value>
        public string HomeDirectory => Connection.HomeDirectory;

        /// <summary>
        /// Gets or sets the default directory permissions.
        /// </summary>
        /// <value>
        /// The default directory permissions in C#-like syntax.
        /// Fo *NIX; read="r", write="w", execute="x", Example: "rwxr-xr-x" (← Windows CMD.exe Batch/BASH)
        /// For Windows; see CanChMod
        /// </value>
        public virtual string DefaultDirectoryPermissions { get; set; }

        /// <summary>
        /// Gets or sets the default file permissions.
        /// </summary>
        /// <value>
        /// The default file permissions in C#-like syntax.
        /// Fo *NIX; read="r", write="w", execute="x", Example: "rwxr-xr-x" (← Windows CMD.exe Batch/BASH)
        /// For Windows; see CanChMod
        /// </value>
        public virtual string DefaultFilePermissions { get; set; }

        /// <summary>
        /// Changes the mode (i.e., permissions) of the specified remote file.
        /// </summary>
        /// <param name="permissions">The permissions in C#-like syntax.
        /// Fo *NIX; read="r", write="w", execute="x", Example: "rwxr-xr-x" (← Windows CMD.exe Batch/BASH)
        /// For Windows; see CanChMod
        /// </param>
        /// <param name="remoteFilePath">The remote file path.</param>
        public abstract Task ChangeModeAsync(string permissions, string remoteFilePath);

        /// <summary>
        /// Changes the working directory by calling ChangeWorkingDirectory.
        /// </summary>
        /// <param name="remoteDirectoryPath">The remote directory path.</param>
        /// <exception cref="System.Exception"></exception>
        public virtual async Task ChangeWorkingDirectoryAsync(string remoteDirectoryPath)
        {
            // NOTE: This skips logging if cwd matches, because for instance this is used daily with user sites and we don't want regularly logging non-events...
            if (CurrentWorkingDirectory == remoteDirectoryPath) { return; }

            // Reached only when the path differs from CurrentWorkingDirectory by exact string
            // comparison, so "/a/" against "/a" still sends the change.
            using (var connection = new BlockStreamLogger())
            {
                connection.Log("Changing directory to '" + remoteDirectoryPath + "'...");
                // StartNew runs the blocking library call on the thread pool, and its exceptions
                // surface at the await. The using block ends only after the await, so the logger
                // spans the whole operation. The other wrappers follow the same pattern.
                await Task.Factory.StartNew(() =>
                {
                    Connection.ChangeWorkingDirectory(remoteDirectoryPath);
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Closes this instance by calling Close.
        /// </summary>
        /// <exception cref="System.Exception"></exception>
        public virtual async Task CloseAsync()
        {
            using (var connection = new BlockStreamLogger())
            {
                connection.Log("Closing connection...");
                await Task.Factory.StartNew(() =>
                {
                    Connection.Close();
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Connects this instance by calling Connect.
        /// </summary>
        /// <exception cref="System.Exception"></exception>
        public virtual async Task ConnectAsync()
        {
            using (var connection = new BlockStreamLogger())
            {
                connection.Log("Connecting to server...");
                await Task.Factory.StartNew(() =>
                {
                    Connection.Connect();
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Creates the directory by calling CreateDirectory.
        /// </summary>
        /// <param name="remoteDirectoryPath">The remote directory path.</param>
        /// <exception cref="System.Exception"></exception>
        public virtual async Task CreateDirectoryAsync(string remoteDirectoryPath)
        {
            using (var connection = new BlockStreamLogger())
            {
                connection.Log("Creating directory '" + remoteDirectoryPath + "'...");
                await Task.Factory.StartNew(() =>
                {
                    Connection.CreateDirectory(remoteDirectoryPath);
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Deletes the directory by calling DeleteDirectory or DeleteDirectoryRecursive.
        /// </summary>
        /// <param name="remoteDirectoryPath">The remote directory path.</param>
        /// <param name="andDeleteFilesInDirectory">if set to <c>true</c> [and delete files in directory].</param>
        /// <exception cref="System.Exception"></exception>
        public virtual async Task DeleteDirectoryAsync(string remoteDirectoryPath, bool andDeleteFilesInDirectory)
        {
            using (var connection = new BlockStreamLogger())
            {
                string message = andDeleteFilesInDirectory ?
                        "Deleting directory '" + remoteDirectoryPath + "' recursively."
                        : "Deleting directory '" + remoteDirectoryPath + "'";
                connection.LogInformation(message + "…");
                await Task.Factory.StartNew(() =>
                {
                    if (andDeleteFilesInDirectory)
                    {
                        // With the flag set, the directory's files and subdirectories are removed
                        // too. Without it, the directory is handed to DeleteDirectory as it is.
                        Connection.DeleteDirectoryRecursive(remoteDirectoryPath);
                    }
                    else
                    {
                        Connection.DeleteDirectory(remoteDirectoryPath);
                    }
                }).ConfigureAwait(false);

            }
        }

        /// <summary>
        /// Deletes the remote file by calling DeleteFile.
        /// </summary>
        /// <param name="remoteFilePath">The remote file path.</param>
        /// <exception cref="System.Exception"></exception>
        public virtual async Task DeleteFileAsync(string remoteFilePath)
        {
            using (var connection = new BlockStreamLogger())
            {
                connection.Log("Deleting file '" + remoteFilePath + "'...");
                await Task.Factory.StartNew(() =>
                {
                    Connection.DeleteFile(remoteFilePath);
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Determines whether a directory exists.
        /// </summary>
        /// <param name="remoteDirectoryPath">The remote directory path.</param>
        /// <returns>
        ///   <c>true</c> if [is directory exists] [the specified remote directory path]; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.Exception"></exception>
        public virtual async Task<bool> DirectoryExistsAsync(string remoteDirectoryPath)
        {
            using (var connection = new BlockStreamLogger())
            {
                return await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // Probing works by changing directory, so a true result leaves the working
                        // directory at remoteDirectoryPath.
                        Connection.ChangeWorkingDirectory(remoteDirectoryPath);
                        return true;
                    }
                    catch (Exception exception) when (exception.Message.EqualsOrdinalIgnoreCase(
                        $"Failed to change directory to {remoteDirectoryPath}"))
                    {
                        // Only the exact "Failed to change directory to <path>" message, compared
                        // ignoring case, counts as absent. Any other failure, such as a dropped
                        // connection, propagates to the caller.
                        return false;
                    }
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Downloads the file by calling DownloadFile.
        /// </summary>
        /// <param name="remoteFilePath">The remote file path.</param>
        /// <param name="localFilePath">The local file path.</param>
        /// <exception cref="System.Exception"></exception>
        public virtual async Task DownloadFileAsync(string remoteFilePath, string localFilePath)
        {
            using (var connection = new BlockStreamLogger())
            {
                connection.Log(connection.CreateFileTransferMessage($"Downloading '{remoteFilePath}' ➜ '{localFilePath}'"));
                await Task.Factory.StartNew(() =>
                {
                    Connection.DownloadFile(localFilePath, remoteFilePath);
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Downloads the stream by calling DownloadStream.
        /// </summary>
        /// <param name="remoteFilePath">The remote file path.</param>
        /// <param name="localFileStream">The local file stream.</param>
        /// <exception cref="System.Exception"></exception>
        public virtual async Task DownloadStreamAsync(string remoteFilePath, Stream localFileStream)
        {
            using (var connection = new BlockStreamLogger())
            {
                connection.Log("Downloading '" + remoteFilePath + "'...");
                await Task.Factory.StartNew(() =>
                {
                    Connection.DownloadStream(localFileStream, remoteFilePath);
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Determines whether a file exists by calling FileSize.
        /// </summary>
        /// <param name="remoteFilePath">The remote file path.</param>
        /// <returns>
        ///   <c>true</c> if [the specified remote file path] matches; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.Exception"></exception>
        public virtual async Task<bool> FileExistsAsync(string remoteFilePath)
        {
            return await Task.Factory.StartNew(() =>
            {
                try
                {
#pragma warning disable 168
                    // FileSize serves as the probe and its value is ignored. Any size, including
                    // zero, means the file exists.
                    long size = Connection.FileSize(remoteFilePath);
#pragma warning restore 168
                    return true;
                }
                catch (Exception exception) when (
                    exception.Message.StartsWith("550 ", StringComparison.OrdinalIgnoreCase)
                    || exception.Message.Contains("does not exist", StringComparison.OrdinalIgnoreCase)
                    || exception.Message.Contains("No such file or directory", StringComparison.OrdinalIgnoreCase)
                    )
                {
                    // Only a message starting with "550 " or saying the file does not exist maps
                    // to false; every other error still throws.
                    return false;
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Lists the directory files (not folders) by calling DirInfo and examining IsFile.
        /// </summary>
        /// <param name="path">The remote path to list</param>
        /// <returns>A list of file names in the remote directory</returns>
        public virtual async Task<IEnumerable<string>> ListDirectoryAsync(string path = "")
        {
            var allFiles = await ListDirectoryInfoAsync(path).ConfigureAwait(false);
            // Names listed in InternalConstants.DirectoryFilter are dropped before keeping only
            // file entries, so just file names are returned.
            return allFiles.Where(d => !InternalConstants.DirectoryFilter.Contains(d.Name)).WhereIsFile()
                .Select(f => f.Name);
        }

        /// <summary>
        /// Lists the directory files and folders by calling DirInfo.
        /// </summary>
        /// <param name="path">The remote path to list</param>
        /// <returns>A list of all file and directory names in the remote directory</returns>
        public virtual async Task<IEnumerable<FTPFile>> ListDirectoryInfoAsync(string path = "")
        {
            using (var connection = new BlockStreamLogger())
            {
                return await Task.Factory.StartNew(() =>
                {
                    return Connection.DirInfo(path);
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Renames (moves) a remote file path.
        /// </summary>
        /// <param name="originalRemoteFilePath">The original remote file path.</param>
        /// <param name="newRemoteFilePath">The new remote file path.</param>
        /// <exception cref="System.Exception"></exception>
        public virtual async Task RenameAsync(string originalRemoteFilePath, string newRemoteFilePath)
        {
            using (var connection = new BlockStreamLogger())
            {
                connection.Log("Renaming (moving) '" + originalRemoteFilePath + "' ⇒ '" + newRemoteFilePath + "'...");
                await Task.Factory.StartNew(() =>
                {
                    Connection.RenameFile(originalRemoteFilePath, newRemoteFilePath);
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Uploads a byte array by converting it into a MemoryStream and calling UploadStream.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="remoteFilePath">The remote file path.</param>
        /// <exception cref="System.Exception"></exception>
        public virtual async Task UploadByteArrayAsync(byte[] bytes, string remoteFilePath)
        {
            // MemoryStream wraps the array without copying, and a null array throws
            // ArgumentNullException here before anything is logged. The stream is disposed here
            // because the connection leaves streams open after a transfer.
            using (var memoryStream = new MemoryStream(bytes))
            using (var connection = new BlockStreamLogger())
            {
                connection.Log("Uploading byte array '" + remoteFilePath + "' Bytes:  " + memoryStream.Length.ToString());
                await UploadStreamAsync(memoryStream, remoteFilePath).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Mirrors a local folder under remoteDirectory. Directories are created before files are
        /// uploaded so each file lands in an existing folder.
        /// </summary>
        public virtual async Task UploadDirectoryAsync(string localDirectory, string remoteDirectory)
        {
            using (var connection = new BlockStreamLogger())
            {
                connection.Log(string.Format("Uploading local directory: {0}, to remote directory {1}", localDirectory,
                    remoteDirectory));
                var directory = new DirectoryInfo(localDirectory);

                //Advance the last part of local directory to the remotepath so that it shows properly in FileZilla
                if (!remoteDirectory.EndsWith("/" + directory.Name))
                {
                    // For example, local "C:\data\reports" with remote "/in" creates "/in/reports"
                    // and uploads into it. A remote path already ending in "/reports" is used as
                    // is and is not created.
                    await CreateDirectoryAsync(remoteDirectory + "/" + directory.Name);
                    remoteDirectory += "/" + directory.Name;
                }

                foreach (var childDirectory in directory.EnumerateDirectories("*", SearchOption.AllDirectories))
                {
                    var completeSubPath = childDirectory.FullName;
                    // Drops the base path and the separator after it, so
                    // "C:\data\reports\sub\a.csv" becomes "sub\a.csv". Backslashes are then turned
                    // into the remote separator.
                    completeSubPath = completeSubPath.Substring(directory.FullName.Length + 1); // Strip base
                    completeSubPath = completeSubPath.Replace(@"\", InternalConstants.RemotePathSlash);
                    await CreateDirectoryAsync(remoteDirectory + @"/" + completeSubPath);
                }

                // Files are enumerated recursively from the base folder.
                foreach (var file in directory.EnumerateFiles("*", SearchOption.AllDirectories))
                {
                    var completeSubPath = file.FullName;
                    // Same relative-path mapping as for the directories above.
                    completeSubPath = completeSubPath.Substring(directory.FullName.Length + 1); // Strip base
                    completeSubPath = completeSubPath.Replace(@"\", InternalConstants.RemotePathSlash);
                    await UploadFileAsync(file.FullName, remoteDirectory + @"/" + completeSubPath);
                }
            }
        }

        /// <summary>
        /// Uploads the file by calling UploadFile.
        /// </summary>
        /// <param name="localFilePath">The local file path.</param>
        /// <param name="remoteFilePath">The remote file path.</param>
        /// <exception cref="System.Exception"></exception>
        public virtual async Task UploadFileAsync(string localFilePath, string remoteFilePath)
        {
            using (var blockStreamLogger = new BlockStreamLogger())
            {
                blockStreamLogger.Log(blockStreamLogger.CreateFileTransferMessage($"Uploading '{localFilePath}' ➜ '{remoteFilePath}'"));
                await Task.Factory.StartNew(() =>
                {
                    Connection.UploadFile(localFilePath, remoteFilePath);
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Uploads the stream by calling UploadStream.
        /// </summary>
        /// <param name="localFileStream">The local file stream.</param>
        /// <param name="remoteFilePath">The remote file path.</param>
        /// <exception cref="System.Exception"></exception>
        public virtual async Task UploadStreamAsync(Stream localFileStream, string remoteFilePath)
        {
            using (var connection = new BlockStreamLogger())
            {

                connection.Log("Uploading stream '" + remoteFilePath + "'.");
                await Task.Factory.StartNew(() =>
                {
                    Connection.UploadStream(localFileStream, remoteFilePath);
                }).ConfigureAwait(false);
            }
        }

        #region Dispose Pattern

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        public virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The appenders belong to the static Logger. Clearing them here also stops file
                // logging for any other connection still open in the process.
                Logger.ClearAppenders();
                if (Connection?.IsConnected ?? false)
                {
                    Connection.Close();
                    Connection.Dispose();
                }
            }
        }

        #endregion Dispose Pattern
    }
}
