/*
 * Wraps an EnterpriseDT SecureFTPConnection behind IFtpConnection and leaves the protocol-specific
 * parts (type, explicit mode, Windows server, chmod support) to subclasses. The constructor fixes
 * the transfer settings for the connection. When a directory is given, it also starts debug
 * logging to a per-run file and prunes older log files. Each public operation first awaits
 * ConnectAsync, which connects the shared connection only when it is not already connected, and
 * then runs the blocking library call on the thread pool through Task.Run. Dispose clears the
 * process-wide logger appenders and releases the connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Text;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Util.Debug;
using System.Linq;

namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper
{
    public abstract class FtpConnectionBase : IFtpConnection
    {
        /// <summary>
        /// How many of the newest matching log files, ranked by last write time, DeleteOldLogs
        /// keeps; older matches are deleted.
        /// </summary>
        private const int keepLogFileCount = 10;

        /// <summary>
        /// The single library connection used by every operation here and in subclasses;
        /// ConnectAsync reopens it on demand.
        /// </summary>
        protected readonly SecureFTPConnection connection;
        protected bool isDisposed;

        public abstract FtpConnectionType Type { get; }
        public abstract bool IsExplicit { get; }
        public abstract bool IsWindows { get; }
        public abstract bool CanChMod { get; }

        public abstract Task ChangeModeAsync(string permissions, string remoteFilePath);

        public FtpConnectionBase(string username, string password, string serverAddress, int port, int timeout, string loggingDirectory)
        {
            // Transfers are binary, and both commands and data use UTF-8 without a byte-order
            // mark, so no BOM bytes are prepended to names or content. CloseStreamsAfterTransfer
            // is false, so streams passed to the stream methods stay open for the caller.
            connection = new SecureFTPConnection()
            {
                TransferType = FTPTransferType.BINARY,
                Timeout = timeout,
                AutoLogin = true,
                AutoFeatures = true,
                CloseStreamsAfterTransfer = false,
                CommandEncoding = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false),
                DataEncoding = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false),
                KeepAliveIdle = true,
                EventsEnabled = false,
                LicenseKey = "YOUR_LICENSE_KEY",
                LicenseOwner = "ExampleLicenseOwner",

                ServerPort = port,
                ServerAddress = serverAddress,
                UserName = username,
                Password = password
            };

            // Enables the library's concurrent transfer pool in automatic mode with at most 8
            // connections, allowing fallback to the main connection.
            connection.ConcurrentTransferSettings.AutoRequeue = true;
            connection.ConcurrentTransferSettings.Enabled = true;
            connection.ConcurrentTransferSettings.FallBackToMainConnection = true;
            connection.ConcurrentTransferSettings.PoolMode = PoolMode.AUTOMATIC;
            connection.ConcurrentTransferSettings.MaxConnections = 8;

            connection.CompressionPreferred = true;

            // A null or empty directory skips logging setup entirely.
            if (string.IsNullOrEmpty(loggingDirectory) == false)
            {
                ConfigureLogging(loggingDirectory);
            }
        }

        /// <summary>
        /// Logger is static, so the DEBUG level and the added file appender apply to the whole
        /// process. Each instance with a logging directory adds its own appender writing to a file
        /// named like App_&lt;unix seconds&gt;_FTP.log.
        /// </summary>
        private void ConfigureLogging(string loggingDirectory)
        {
            var executingAssemblyName = Assembly.GetEntryAssembly().GetName().Name;

            Directory.CreateDirectory(loggingDirectory);
            var logFileName = Path.Combine(loggingDirectory, $"{executingAssemblyName}_{DateTimeOffset.UtcNow.ToUnixTimeSeconds()}_FTP.log");
            Logger.CurrentLevel = Level.DEBUG;
            Logger.AddAppender(new FileAppender(logFileName));

            // Pruning runs after the new log file is registered, so the current file is among the
            // candidates and, being newest, normally survives.
            DeleteOldLogs(loggingDirectory, executingAssemblyName);
        }

        private void DeleteOldLogs(string loggingDirectory, string executingAssemblyName)
        {
            var directory = new DirectoryInfo(loggingDirectory);
            // The pattern matches only this entry assembly's FTP logs, ordered newest first.
            var logFiles = directory
                .EnumerateFiles($"{executingAssemblyName}_*_FTP.log")
                .OrderByDescending(fi => fi.LastWriteTimeUtc);

            // With 13 matching files, Skip(10) leaves the 3 oldest to delete; with 10 or fewer
            // nothing is deleted.
            var oldLogFiles = logFiles.Skip(keepLogFileCount);
            foreach (var fileToDelete in oldLogFiles)
            {
                // A failure deleting one file, for example because it is locked, is swallowed so
                // that pruning never aborts construction.
                try
                {
                    fileToDelete.Delete();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Both properties read the connection directly without connecting first.
        /// </summary>
        public string CurrentWorkingDirectory { get { return connection.ServerDirectory; } }
        public string HomeDirectory { get { return connection.HomeDirectory; } }

        public virtual string DefaultDirectoryPermissions { get; set; }
        public virtual string DefaultFilePermissions { get; set; }

        /// <summary>
        /// Checks existence first, so a missing directory surfaces as
        /// DirectoryDoesNotExistException carrying the connection Type rather than as a library
        /// error.
        /// </summary>
        public virtual async Task ChangeWorkingDirectoryAsync(string remoteDirectoryPath)
        {
            await ConnectAsync().ConfigureAwait(false);

            if (await DirectoryExistsAsync(remoteDirectoryPath).ConfigureAwait(false) == false)
            {
                throw new DirectoryDoesNotExistException(Type, remoteDirectoryPath);
            }

            connection.ChangeWorkingDirectory(remoteDirectoryPath);

            // Makes sure the connection is open again before returning.
            await ConnectAsync().ConfigureAwait(false);
        }

        public virtual async Task CloseAsync()
        {
            await Task.Run(new Action(connection.Close)).ConfigureAwait(false);
        }

        /// <summary>
        /// Every public operation calls this first; it does nothing when already connected, so
        /// repeated calls cost only the IsConnected check.
        /// </summary>
        public virtual async Task ConnectAsync()
        {
            if (connection.IsConnected == false)
            {
                await Task.Run(new Action(connection.Connect)).ConfigureAwait(false);
            }
        }

        public virtual async Task CreateDirectoryAsync(string remoteDirectoryPath)
        {
            // This only creates the last directory in the path if the path is nested
            await ConnectAsync().ConfigureAwait(false);

            // An existing directory is left alone, so creating the same directory twice is not an
            // error.
            if (connection.DirectoryExists(remoteDirectoryPath) == false)
            {
                await Task.Run(new Action(() => connection.MkDir(remoteDirectoryPath))).ConfigureAwait(false);
            }
        }

        public virtual async Task DeleteDirectoryAsync(string remoteDirectoryPath, bool andDeleteFilesInDirectory)
        {
            await ConnectAsync().ConfigureAwait(false);

            // True removes the directory together with its contents through DeleteDirectories;
            // false removes only the single directory with RmDir.
            if (andDeleteFilesInDirectory)
            {
                await Task.Run(new Action(() => connection.DeleteDirectories(new string[] { remoteDirectoryPath }))).ConfigureAwait(false);
            }
            else
            {
                await Task.Run(new Action(() => connection.RmDir(remoteDirectoryPath))).ConfigureAwait(false);
            }
        }

        public virtual async Task DeleteFileAsync(string remoteFilePath)
        {
            await ConnectAsync().ConfigureAwait(false);

            // A file that does not exist is silently ignored rather than treated as an error.
            if (await FileExistsAsync(remoteFilePath).ConfigureAwait(false))
            {
                await Task.Run(new Action(() => connection.DeleteFile(remoteFilePath))).ConfigureAwait(false);
            }
        }

        public virtual async Task<bool> DirectoryExistsAsync(string remoteDirectoryPath)
        {
            await ConnectAsync().ConfigureAwait(false);

            // Null or empty returns false, but only after connecting, whereas FileExistsAsync
            // checks before connecting.
            if (string.IsNullOrEmpty(remoteDirectoryPath))
            {
                return false;
            }

            return await Task.Run(() => connection.DirectoryExists(remoteDirectoryPath)).ConfigureAwait(false);
        }

        public virtual async Task DownloadFileAsync(string remoteFilePath, string localFilePath)
        {
            await ConnectAsync().ConfigureAwait(false);

            // The existence check runs before any transfer, so a missing remote file throws
            // FileDoesNotExistException and DownloadFile is never called.
            if (connection.FileExists(remoteFilePath) == false)
            {
                throw new FileDoesNotExistException(Type, remoteFilePath);
            }

            await Task.Run(() => connection.DownloadFile(localFilePath, remoteFilePath)).ConfigureAwait(false);
        }

        public virtual async Task DownloadStreamAsync(string remoteFilePath, Stream localFileStream)
        {
            await ConnectAsync().ConfigureAwait(false);

            if (connection.FileExists(remoteFilePath) == false)
            {
                throw new FileDoesNotExistException(Type, remoteFilePath);
            }

            await Task.Run(() => connection.DownloadStream(localFileStream, remoteFilePath)).ConfigureAwait(false);
        }

        public virtual async Task<bool> FileExistsAsync(string remoteFilePath)
        {
            // Rejects null or empty paths before connecting, so no network round trip happens for
            // them.
            if (string.IsNullOrEmpty(remoteFilePath))
            {
                return false;
            }

            await ConnectAsync().ConfigureAwait(false);

            return await Task.Run(() => connection.FileExists(remoteFilePath)).ConfigureAwait(false);
        }

        public virtual async Task<IEnumerable<string>> ListDirectoryAsync(string path = "")
        {
            await ConnectAsync().ConfigureAwait(false);

            // Drops any listed entry identical to the requested path, so only the entries beneath
            // it are returned.
            const Options options = Options.LocalWorkingDirectory;

            return await Task.Run<IEnumerable<string>>(() => connection.NList(path, options)
                    .Where(line => line != path))
                .ConfigureAwait(false);
        }

        public virtual async Task<IEnumerable<FTPFile>> ListDirectoryInfoAsync(string path = "")
        {
            await ConnectAsync().ConfigureAwait(false);

            return await Task.Run<IEnumerable<FTPFile>>(() =>
            {
                DirectoryListing listing = null;
                // A 550 FILE_UNAVAILABLE reply is treated as an empty directory; any other
                // FTPException propagates.
                try
                {
                    listing = connection.DirectoryListDetailed(path);
                }
                catch (FTPException ex)
                {
                    // Some implementations return a 550 response code to indicate the directory is empty
                    if (ex.ReplyCode != ReplyCodes.FILE_UNAVAILABLE)
                    {
                        throw ex;
                    }
                }

                // A null listing, left by the 550 case, yields an empty list; otherwise names
                // contained in InternalConstants.DirectoryFilter are removed.
                return listing != null
                    ? listing.GetFilteredFiles().Where(d => !InternalConstants.DirectoryFilter.Contains(d.Name))
                    : new List<FTPFile>();
            }).ConfigureAwait(false);
        }

        public virtual async Task RenameAsync(string originalRemoteFilePath, string newRemoteFilePath)
        {
            // Always moves file, since it changes the original remote path to the new remote path
            await ConnectAsync().ConfigureAwait(false);

            // Because this goes through FileExistsAsync, a null or empty original path also throws
            // FileDoesNotExistException.
            if (await FileExistsAsync(originalRemoteFilePath).ConfigureAwait(false) == false)
            {
                throw new FileDoesNotExistException(Type, originalRemoteFilePath);
            }

            await Task.Run(() => connection.RenameFile(originalRemoteFilePath, newRemoteFilePath)).ConfigureAwait(false);
        }

        public virtual async Task UploadByteArrayAsync(byte[] bytes, string remoteFilePath)
        {
            await ConnectAsync().ConfigureAwait(false);

            await Task.Run(() => connection.UploadByteArray(bytes, remoteFilePath)).ConfigureAwait(false);
        }

        /// <summary>
        /// Uploads the files directly inside localDirectory concurrently, each through
        /// UploadFileAsync, into remoteDirectory.
        /// </summary>
        public virtual async Task UploadDirectoryAsync(string localDirectory, string remoteDirectory)
        {
            await ConnectAsync();

            var path = localDirectory;
            var newDirectory = remoteDirectory;

            await Task.Run(() =>
            {
                var dir = new DirectoryInfo(path);
                // Ensures the path ends in a separator, e.g. C:\data becomes C:\data\, while
                // C:\data\ is kept as is.
                var finalChar = dir.FullName[dir.FullName.Length - 1];
                if ((finalChar != Path.DirectorySeparatorChar) && (finalChar != Path.AltDirectorySeparatorChar))
                {
                    path = dir.FullName + Path.DirectorySeparatorChar;
                }
            });

            // GetFiles is not recursive, so subdirectories and their files are not uploaded.
            var files = Directory.GetFiles(path);
            // Select is lazy; the uploads start when Task.WhenAll enumerates the sequence, so all
            // of them begin before any is awaited.
            var fileTasks = files.Select(file =>
            {
                // For remote directory "/out/" and file a.txt, "/out/" + "/" + "a.txt" gives
                // "/out//a.txt", which Replace turns into "/out/a.txt".
                var newFileWithDir = (newDirectory + "/" + Path.GetFileName(file)).Replace("//", "/");
                return UploadFileAsync(file, newFileWithDir);
            });

            // Reliability: All files will finish and where exceptions occur they will be stored in an Aggregate exception by WhenAll() and thrown.
            // The final exception returned will ONLY be the first exception even if multiple files threw exceptions.  This could be changed using WhenAny.
            // https://msdn.microsoft.com/en-us/library/jj155757.aspx
            await Task.WhenAll(fileTasks);
        }

        public virtual async Task UploadFileAsync(string localFilePath, string remoteFilePath)
        {
            await ConnectAsync().ConfigureAwait(false);

            await Task.Run(() => connection.UploadFile(localFilePath, remoteFilePath)).ConfigureAwait(false);
        }

        public virtual async Task UploadStreamAsync(Stream localFileStream, string remoteFilePath)
        {
            await ConnectAsync().ConfigureAwait(false);

            await Task.Run(() => connection.UploadStream(localFileStream, remoteFilePath)).ConfigureAwait(false);
        }

        /// <summary>
        /// SuppressFinalize tells the runtime that no finalizer needs to run for this object after
        /// an explicit dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// isDisposed makes repeated calls no-ops.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (isDisposed == false)
            {
                if (disposing == true)
                {
                    // ClearAppenders is static, so it removes the appenders registered by every
                    // instance, not only this one's.
                    Logger.ClearAppenders();

                    if (connection?.IsConnected ?? false)
                    {
                        connection.Close();
                        connection.Dispose();
                    }
                }
                isDisposed = true;
            }
        }

        /// <summary>
        /// Strips a leading HomeDirectory, matched case-insensitively and followed by a word
        /// boundary, and then re-roots the path under HomeDirectory. With home "/home/user":
        /// "/home/user/docs/a.txt" is reduced to "/docs/a.txt" and rebuilt as
        /// "/home/user/docs/a.txt", while "docs" becomes "/home/user/docs". With an empty home, the
        /// path is returned unchanged apart from slash collapsing.
        /// </summary>
        protected string BuildRemotePathFromHomeDirectory(string path)
        {
            path = Regex.Replace(path, "^" + Regex.Escape(HomeDirectory) + @"\b", "", RegexOptions.IgnoreCase);

            var result = HomeDirectory;

            if (HomeDirectory.Length == 0)
            {
                // Absolute path
                result = path;
            }
            else if (path.StartsWith(@"/") == true || HomeDirectory.EndsWith(@"/") == true)
            {
                result += path;
            }
            else
            {
                result += '/' + path;
            }

            // Collapses the doubled slash left by joining, e.g. home "/home/user/" plus "/docs"
            // gives "/home/user//docs", which becomes "/home/user/docs".
            return result.Replace("//", "/");
        }
    }
}
