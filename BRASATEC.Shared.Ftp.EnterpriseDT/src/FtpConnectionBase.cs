/*
 * Wraps an EnterpriseDT SecureFTPConnection behind IFtpConnection. The constructor fixes binary
 * UTF-8 transfers, concurrent-transfer pooling and any system proxy, and routes the library's
 * static log events into one ILogger. Each public operation first awaits ConnectAsync, which
 * connects and logs in once. Where a server command would otherwise fail, it checks that the
 * target exists, and it maps negative replies to FtpException. A static count shared by all
 * instances decides when the log handler is attached and removed, so it is detached only after
 * every constructed instance is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using BRASATEC.Shared.Ftp.Abstractions;
using EnterpriseDT.Net.Ftp;
using Microsoft.Extensions.Logging;
using EnterpriseDT.Util.Debug;

namespace BRASATEC.Shared.Ftp.EnterpriseDT;

internal abstract partial class FtpConnectionBase : IFtpConnection, IDisposable
{
    /// <summary>
    /// Guards the two static fields below, which every instance and thread shares.
    /// </summary>
    private static readonly object _edtLogLock = new object();
    /// <summary>
    /// Number of instances constructed and not yet disposed; the library log handler stays attached
    /// while this is above zero.
    /// </summary>
    private static int _edtLogSubscriberCount = 0;
    /// <summary>
    /// Instance whose handler is attached; only its _logger receives library messages, even while
    /// other instances are alive.
    /// </summary>
    private static FtpConnectionBase _edtLogSubscriber;

    private readonly ILogger _logger;

    protected SecureFTPConnection Connection { get; }
    /// <summary>
    /// In this class these are set only by DetectServerCapabilitiesAsync and stay false until it
    /// runs.
    /// </summary>
    public bool IsWindows { get; protected set; }
    public bool CanChMod { get; protected set; }
    public virtual string HomeDirectory => Connection.HomeDirectory;
    public string CurrentWorkingDirectory => Connection.ServerDirectory;
    public abstract FtpConnectionType Type { get; }

    public FtpConnectionBase(string username, string password, string serverAddress, int port, int timeout, ILogger logger, IWebProxy webProxy)
    {
        _logger = logger;

        // Binary mode leaves file bytes unchanged, both encodings are UTF-8 without a byte-order
        // mark, and CloseStreamsAfterTransfer false leaves caller streams open.
        Connection =
            new SecureFTPConnection
            {
                TransferType = FTPTransferType.BINARY,
                Timeout = timeout,
                AutoLogin = true,
                AutoFeatures = true,
                CloseStreamsAfterTransfer = false,
                CommandEncoding = new UTF8Encoding(false),
                DataEncoding = new UTF8Encoding(false),
                KeepAliveIdle = true,
                EventsEnabled = false,
                LicenseKey = "<license-key>",
                LicenseOwner = "<license-owner>",
                ServerPort = port,
                ServerAddress = serverAddress,
                UserName = username,
                Password = password
            };
        // Enables the library's pooled concurrent transfers, capped at 8 reused connections, with
        // AutoRequeue and fallback to the main connection turned on.
        Connection.ConcurrentTransferSettings.AutoRequeue = true;
        Connection.ConcurrentTransferSettings.Enabled = true;
        Connection.ConcurrentTransferSettings.FallBackToMainConnection = true;
        Connection.ConcurrentTransferSettings.PoolMode = PoolMode.Reuse;
        Connection.ConcurrentTransferSettings.MaxConnections = 8;
        Connection.CompressionPreferred = true;

        // Without an explicit proxy the process-wide default is used, so system proxy settings
        // apply.
        if (webProxy == null)
        {
            webProxy = WebRequest.DefaultWebProxy;
        }

        // GetProxy needs a Uri, so an address with no ftp, http or https scheme gets the ftp
        // scheme prefixed. The connection itself still uses ServerPort, not this Uri's port.
        var serverUriScheme = serverAddress.StartsWith("ftp://", StringComparison.InvariantCultureIgnoreCase)
                || serverAddress.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase)
                || serverAddress.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase)
            ? new Uri(serverAddress)
            : new Uri("ftp:" + @"//" + serverAddress);
        Uri destinationUri = webProxy.GetProxy(serverUriScheme);

        // GetProxy returns the destination itself when no proxy applies or the host is bypassed,
        // and Uri equality compares values. This branch therefore runs only when a distinct proxy
        // was returned.
        if (destinationUri != serverUriScheme)
        {
            if(logger != null) logger.LogInformation("Using proxy server");

            string proxyUserName = null;
            string proxyPassword = null;

            // Credentials are looked up for the proxy Uri with the Basic scheme; when none are
            // found, no proxy username or password is set.
            var networkCredential = webProxy.Credentials?.GetCredential(destinationUri, "Basic");
            if (networkCredential != null)
            {
                proxyUserName = networkCredential.UserName;
                proxyPassword = networkCredential.Password;
            }

            // The library connects to this proxy host and port, while PublicProxyAddress below
            // names the real server behind it.
            Connection.ProxySettings.ProxyAddress = destinationUri.Host;    // ip address
            Connection.ProxySettings.ProxyPort = destinationUri.Port;
            if (logger != null) logger.LogInformation("Proxy server address: {0}", destinationUri.Host);
            if (logger != null) logger.LogInformation("Proxy server port: {0}", destinationUri.Port);

            if (!string.IsNullOrEmpty(proxyUserName))
            {
                Connection.ProxySettings.UserName = proxyUserName;
                if (logger != null) logger.LogInformation("Proxy server username: {0}", proxyUserName);

            }
            if (!string.IsNullOrEmpty(proxyPassword))
            {
                Connection.ProxySettings.Password = proxyPassword;
                // Only asterisks matching the password's length are logged, never its text.
                if (logger != null) logger.LogDebug("Proxy server password: {0}", new string('*', proxyPassword.Length));
            }

            Connection.ProxySettings.PublicProxyAddress = serverUriScheme.Host;   // destination server name
            if (logger != null) logger.LogInformation("PublicProxyAddress: {0}", serverUriScheme.Host);
        }

        // Turns the library's static logger off and removes its appenders; this is process-wide
        // and repeats for every instance constructed.
        Logger.CurrentLevel = Level.OFF;
        Logger.ClearAppenders();

        // Only an instance created while the count is zero attaches its own handler; later ones
        // just increment. Example: constructing A, B and C attaches A's handler and leaves the
        // count at 3. Disposing A and B keeps A's handler attached, and disposing C brings the
        // count to 0 and detaches it.
        lock (_edtLogLock)
        {
            if (_edtLogSubscriberCount == 0)
            {
                _edtLogSubscriber = this;
                Logger.LogMessageReceived += _edtLogSubscriber.OnEdtLogMessageReceived;
            }

            _edtLogSubscriberCount++;
        }
    }

    public virtual async Task ConnectAsync()
    {
        // The IsConnected guard lets every operation call this freely while connecting and logging
        // in only once.
        if (!Connection.IsConnected)
        {
            _logger?.LogDebug($"Connecting to FTP Server: {Connection.ServerAddress}:{Connection.ServerPort}");
            await Connection.ConnectAsync().ConfigureAwait(false);
            _logger?.LogDebug($"Logging into FTP Server as '{Connection.UserName}'");
            await Connection.LoginAsync().ConfigureAwait(false);
            // Server info is fetched only for logging, so with no logger those extra requests are
            // skipped.
            if (_logger != null)
            {
                await LogServerInfoAsync().ConfigureAwait(false);
            }
        }
    }

    public virtual async Task ChangeWorkingDirectoryAsync(string remoteDirectoryPath)
    {
        await ConnectAsync().ConfigureAwait(false);
        if (!await DirectoryExistsAsync(remoteDirectoryPath).ConfigureAwait(false))
        {
            // We must do this before we execute the CWD command (since exceptions may occur)
            throw new DirectoryDoesNotExistException("Remote Directory does not exist: " + remoteDirectoryPath);
        }
        await Connection.ChangeWorkingDirectoryAsync(remoteDirectoryPath).ConfigureAwait(false);
    }

    public virtual async Task<IEnumerable<FtpFileInfo>> ListDirectoryInfoAsync(string path)
    {
        await ConnectAsync().ConfigureAwait(false);
        // Names in DirectoryFilter are dropped and each remaining entry is converted with
        // ToFtpFileInfo. The Where and Select run lazily over the already fetched array each time
        // the result is enumerated.
        var results = await Connection.GetFileInfoAsync(InternalConstants.GetPathAdjustedForFtpServer(this, path)).ConfigureAwait(false);
        return results
                .Where(d => !InternalConstants.DirectoryFilter.Contains(d.Name))
                .Select(x => x.ToFtpFileInfo());
    }

    public virtual async Task CreateDirectoryAsync(string remoteDirectoryPath, string permissions = null)
    {
        await this.ConnectAsync().ConfigureAwait(false);
        // The path is resolved against the home directory, then created one segment at a time so
        // missing parents are made first.
        var fullPath = InternalConstants.BuildRemotePathFromHomeDirectory(this, remoteDirectoryPath);

        var pathSegments =
            fullPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

        // An absolute path starts from an empty string, so the first segment becomes "/a"; a
        // relative one starts from null, so it becomes "a". Example: "/a/b" yields "/a" then
        // "/a/b", and "a/b" yields "a" then "a/b". Empty segments from doubled slashes are
        // dropped.
        string currentPath = fullPath.StartsWith("/", StringComparison.InvariantCultureIgnoreCase)
            ? ""
            : null;

        foreach (var pathSegment in pathSegments)
        {
            currentPath = currentPath == null
                ? pathSegment
                : currentPath + "/" + pathSegment;

            if (!await this.DirectoryExistsAsync(currentPath).ConfigureAwait(false))
            {
                await CreateDirectorySegmentAsync(currentPath).ConfigureAwait(false);
            }
            // Permissions are applied to every segment, including ones that already existed, and
            // any failure is ignored.
            if (permissions != null)
            {
                try
                {
                    await this.ChangeModeAsync(currentPath, permissions).ConfigureAwait(false);
                }
                catch { }
            }
        }
    }

    /// <summary>
    /// Creates a single directory, treating a rejected create as success when the directory exists
    /// afterwards.
    /// </summary>
    private async Task CreateDirectorySegmentAsync(string fullPath)
    {
        try
        {
            await this.MakeDirectoryAsync(fullPath).ConfigureAwait(false);
        }
        catch (FTPException e)
        {
            // This can pop up when the directory has actually been created successfully, but
            // the FTP server API returns an "error" for us to absorb.
            if (!await this.DirectoryExistsAsync(fullPath).ConfigureAwait(false))
            {
                // A bare throw rethrows the original FTPException with its stack trace.
                throw;
            }
            _logger?.LogDebug(e,
                "Creating remote directory {Path} was rejected but the directory exists. Continuing.",
                fullPath
            );
        }
    }

    public virtual async Task UploadFileAsync(string localFilePath, string remoteFilePath, string permissions = null)
    {
        await ConnectAsync().ConfigureAwait(false);
        await Connection.UploadFileAsync(localFilePath, remoteFilePath).ConfigureAwait(false);
        // The permission change is best effort: any exception from ChangeMode is swallowed, so a
        // completed upload is not reported as failed.
        if (permissions != null)
        {
            try
            {
                this.ChangeMode(remoteFilePath, permissions);
            }
            catch { }
        }
    }

    public async Task DownloadFileAsync(string remoteFilePath, string localFilePath)
    {
        await ConnectAsync().ConfigureAwait(false);
        // The local path is passed first, the reverse of this method's parameter order.
        await Connection.DownloadFileAsync(localFilePath, remoteFilePath).ConfigureAwait(false);
    }

    public virtual async Task ChangeModeAsync(string remoteFilePath, string permissions)
    {
        await ConnectAsync().ConfigureAwait(false);
        // The permissions string is sent verbatim after SITE CHMOD, followed by the adjusted path.
        var reply = await Connection.IssueCommandAsync("SITE CHMOD " + permissions + " " + InternalConstants.GetPathAdjustedForFtpServer(this, remoteFilePath)).ConfigureAwait(false);
        // Positive completion and intermediate replies are accepted. Otherwise only codes 200, 250
        // and 500 are tolerated; for example, a 550 or 502 reply throws FtpException carrying the
        // server text.
        if (!reply.IsPositiveCompletion && !reply.IsPositiveIntermediate)
        {
            // Lots of FTP servers don't implement CHMOD, but will report it as not recognized with a 200, 250, or 500 reply - doesn't
            // necessarily mean there's a problem with the request
            if (reply.ReplyCode != 200 && reply.ReplyCode != 250 && reply.ReplyCode != 500)
            {
                throw new FtpException(
                    "FTP server encountered an error when changing permissions on file: " + reply.ReplyText,
                    reply.ReplyText
                );
            }
        }
    }

    public virtual async Task RenameAsync(string originalRemoteFilePath, string newRemoteFilePath)
    {
        await ConnectAsync().ConfigureAwait(false);
        if (!await FileExistsAsync(originalRemoteFilePath).ConfigureAwait(false))
        {
            // We must do this before we execute the Rnfr command (since exceptions may occur)
            throw new FileDoesNotExistException("Remote file does not exist: " + originalRemoteFilePath);
        }

        var reply = await Connection.RenameAsync(InternalConstants.GetPathAdjustedForFtpServer(this, originalRemoteFilePath), InternalConstants.GetPathAdjustedForFtpServer(this, newRemoteFilePath)).ConfigureAwait(false);
        // Unlike ChangeModeAsync, anything other than a positive completion reply throws here.
        if (!reply.IsPositiveCompletion)
        {
            throw new FtpException(
                "FTP Server Responded with an Error: " + reply.ReplyText,
                reply.ReplyText
            );
        }
    }

    public virtual async Task DeleteDirectoryAsync(string remoteDirectoryPath, bool andDeleteFilesInDirectory)
    {
        await ConnectAsync().ConfigureAwait(false);
        // The recursive branch remembers the current directory, enters the target and deletes each
        // entry by its bare name relative to it. It then returns and removes the emptied target.
        // Nested directories recurse the same way, each restoring its parent as working directory
        // before removing itself. A missing target is silently skipped.
        if (andDeleteFilesInDirectory)
        {
            var originalWorkingDirectory = await this.GetCurrentWorkingDirectoryAsync().ConfigureAwait(false);
            if (await DirectoryExistsAsync(remoteDirectoryPath).ConfigureAwait(false))
            {
                await this.ChangeWorkingDirectoryAsync(remoteDirectoryPath).ConfigureAwait(false);
                var currentDirectoryFilesInfo = await this.ListDirectoryInfoAsync(InternalConstants.GetPathAdjustedForFtpServer(this, remoteDirectoryPath)).ConfigureAwait(false);
                foreach (var fileInfo in currentDirectoryFilesInfo)
                {
                    // Self and parent entries are skipped so the recursion never climbs upward or
                    // revisits the same directory.
                    if (fileInfo.FileName != "." && fileInfo.FileName != "..")
                    {
                        if (fileInfo.IsDirectory)
                        {
                            await this.DeleteDirectoryAsync(fileInfo.FileName, true).ConfigureAwait(false);
                        }
                        else
                        {
                            await this.DeleteFileAsync(fileInfo.FileName).ConfigureAwait(false);
                        }
                    }
                }
                // Returning first makes a relative remoteDirectoryPath resolve as it did at the
                // start, and the target is no longer the working directory when removed.
                await this.ChangeWorkingDirectoryAsync(originalWorkingDirectory).ConfigureAwait(false);
                await this.RemoveDirectoryAsync(remoteDirectoryPath).ConfigureAwait(false);
            }
        }
        else
        {
            // Without recursion a missing directory is ignored, and removing a non-empty one is
            // left to the server.
            if (this.DirectoryExists(remoteDirectoryPath))
            {
                await this.RemoveDirectoryAsync(remoteDirectoryPath).ConfigureAwait(false);
            }
        }
    }

    public virtual async Task DeleteFileAsync(string remoteFilePath)
    {
        await ConnectAsync().ConfigureAwait(false);
        // The existence check receives the unadjusted path, while the error message and DELE use
        // the adjusted one.
        var remoteFilePathWithAdjust = InternalConstants.GetPathAdjustedForFtpServer(this, remoteFilePath);
        if (!await FileExistsAsync(remoteFilePath).ConfigureAwait(false))
        {
            // We must do this before we execute the DELE command (since it otherwise returns an exception)
            throw new FileDoesNotExistException("Remote file does not exist: " + remoteFilePathWithAdjust);
        }

        var reply = await Connection.IssueCommandAsync("DELE " + remoteFilePathWithAdjust).ConfigureAwait(false);
        // Any reply of 400 or above throws; lower codes count as success.
        if (reply.ReplyCode >= 400)
        {
            throw new FtpException(
                "FTP Server Responded with an Error: " + reply.ReplyText,
                reply.ReplyText
            );
        }
    }

    public virtual async Task CloseAsync()
    {
        // ConnectAsync runs first, so a connection that was never opened is connected and logged
        // in before being closed.
        await this.ConnectAsync().ConfigureAwait(false);
        await Connection.CloseAsync().ConfigureAwait(false);
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Nothing is released when disposing is false.
    /// </summary>
    public virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            lock (_edtLogLock)
            {
                // Decrements the shared count; when it reaches zero, the handler attached by the
                // first instance is detached, whichever instance is disposed last.
                _edtLogSubscriberCount--;
                if (_edtLogSubscriberCount == 0 && _edtLogSubscriber != null)
                {
                    Logger.LogMessageReceived -= _edtLogSubscriber.OnEdtLogMessageReceived;
                    _edtLogSubscriber = null;
                }
            }

            // An open session is closed before the library object is disposed.
            if (Connection?.IsConnected == true)
            {
                Connection.Close();
            }
            Connection?.Dispose();
        }
    }

    /// <summary>
    /// When the server reports a system type, only IsWindows is set, from whether it contains
    /// "windows" in any case. Otherwise the feature list decides CanChMod, which stays false when
    /// the list is null or does not contain CHMOD.
    /// </summary>
    protected async Task DetectServerCapabilitiesAsync()
    {
        if (Connection.ServerSystemType != null)
        {
            var systemType = Connection.ServerSystemType.ToLowerInvariant();

            // Best guess for now, but I'm not 100% sure that the value is always consistent between FTP
            // servers, so I'll use this as a starter only.
            IsWindows = systemType.Contains("windows");
        }
        else
        {
            var features = await Connection.GetFeaturesAsync().ConfigureAwait(false);

            CanChMod = features?.Contains("CHMOD") == true;
        }
    }

    /// <summary>
    /// Queries features and system type only to write them at debug level; a null feature list is
    /// not logged.
    /// </summary>
    protected async Task LogServerInfoAsync()
    {
        var features = await Connection.GetFeaturesAsync().ConfigureAwait(false);

        if (features != null) _logger?.LogDebug("Features reported by FTP Server: {Features}", string.Join(", ", features));
        _logger?.LogDebug("FTP Server reports System Type as: {SystemType}", await Connection.GetSystemTypeAsync().ConfigureAwait(false));
    }

    /// <summary>
    /// Forwards library log events to the first subscriber's logger. FATAL and ERROR map to Error,
    /// WARN, INFO and DEBUG to their matching levels, and ALL to Debug. Any other level, such as
    /// OFF, is dropped.
    /// </summary>
    private void OnEdtLogMessageReceived(object sender, LogMessageEventArgs e)
    {
        if (_logger == null)
            return;

        Level lvl = e.LogLevel;
        if (lvl == Level.FATAL || lvl == Level.ERROR)
        {
            _logger.LogError(e.Exception, "{LoggerName}: {Message}", e.LoggerName, e.FormattedText);
        }
        else if (lvl == Level.WARN)
        {
            _logger.LogWarning(e.Exception, "{LoggerName}: {Message}", e.LoggerName, e.FormattedText);
        }
        else if (lvl == Level.INFO)
        {
            _logger.LogInformation(e.Exception, "{LoggerName}: {Message}", e.LoggerName, e.FormattedText);
        }
        else if (lvl == Level.DEBUG || lvl == Level.ALL)
        {
            _logger.LogDebug(e.Exception, "{LoggerName}: {Message}", e.LoggerName, e.FormattedText);
        }
    }
}
