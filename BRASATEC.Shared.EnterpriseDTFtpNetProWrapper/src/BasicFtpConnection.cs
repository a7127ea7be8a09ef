namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper
{
    using System;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using EnterpriseDT.Net.Ftp;

    /// <summary>
    /// FtpConnection, FtpsConnection, and SftpConnection base. Implements inherited abstract interfaces and
    /// provides common methods.
    /// </summary>
    internal abstract partial class BasicFtpConnection : FtpConnectionBase
    {
        #region Fields

        /// <summary>
        /// Marker to know whether the remote FTP server is on Windows. Used for CHMOD validation.
        /// </summary>
        protected bool isWindows;

        /// <summary>
        /// Marker to know whether the remote FTP server supports CHMOD. Can initialize this class if remote server doesn't
        /// support CHMOD.
        /// </summary>
        protected bool canChMod;

        #endregion Fields

        #region Properties
        /// <summary>
        /// Each read formats the current local time, so every trace line carries the moment it was
        /// written rather than when the class loaded.
        /// </summary>
        private static string GetInfoCategory => $"INFO [FTPConnectionWrapper] {DateTime.Now:d MMM yyyy HH:mm:ss.fff} ";

        private static string GetWarningCategory => $"WARNING [FTPConnectionWrapper] {DateTime.Now:d MMM yyyy HH:mm:ss.fff} ";

        private static string GetErrorCategory => $"ERROR [FTPConnectionWrapper] {DateTime.Now:d MMM yyyy HH:mm:ss.fff} ";
        #endregion Properties

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="BasicFtpConnection"/> class.
        /// </summary>
        /// <param name="username">Username to authenticate with.</param>
        /// <param name="password">Password to authenticate with.</param>
        /// <param name="serverAddress">Host name or IP address to connect to.</param>
        /// <param name="port">Port number to connect to.</param>
        /// <param name="timeout">Milliseconds to wait for connection to timeout.</param>
        /// <param name="loggingDirectory">Directory to store logging output to.</param>
        public BasicFtpConnection(string username, string password, string serverAddress, int port, int timeout, string loggingDirectory)
            : base(username, password, serverAddress, port, timeout, loggingDirectory)
        {
        }
        #endregion Constructor

        /// <summary>
        /// *
        /// <inheritdoc/>
        /// </summary>
        public override bool IsWindows { get { return this.isWindows; } }

        /// <summary>
        /// *
        /// <inheritdoc/>
        /// </summary>
        public override bool CanChMod { get { return this.canChMod; } }

        /// <summary>
        /// *
        /// <inheritdoc/>
        /// </summary>
        public override async Task ConnectAsync()
        {
            // Connecting twice is a no-op, so the system type query and chmod probe run at most
            // once per live connection.
            if (!this.connection.IsConnected)
            {
                await base.ConnectAsync();

                // The system type query must follow the base connect because it needs an open
                // control channel.
                Trace.WriteLine("Calling GetSystemType()", GetInfoCategory);
                var systemType = await GetSystemTypeAsync();

                // When we connect to a Windows FTP server, we should skip doing a chmod and just assume
                // the server cannot do it. Prevents a FTP error that we would normally ignore.
                this.isWindows = systemType.IndexOf("Windows", StringComparison.OrdinalIgnoreCase) != -1
                    || systemType.IndexOf("FileZilla", StringComparison.OrdinalIgnoreCase) != -1;

                // Only non-Windows servers are probed; the probe sends a real CHMOD that could
                // fail on the server.
                if (!this.isWindows)
                {
                    await this.CheckChmodAsync();
                }
                else
                {
                    // Set explicitly so a later reconnect to a Windows server clears a true value
                    // left from an earlier probe.
                    this.canChMod = false;
                    Trace.WriteLine("Server was determined to be Windows, skipping chmod feature probe.", GetInfoCategory);
                }
            }
        }

        /// <summary>
        /// Check to see whether the remote server can support changing file permissions via CHMOD.
        /// </summary>
        /// <returns>An awaitable task.</returns>
        private async Task CheckChmodAsync()
        {
            try
            {
                Trace.WriteLine("Probing chmod feature...", GetInfoCategory);
                // The target is a made-up name of fifty 'a' characters, so the command exercises
                // CHMOD support without touching a real file; a "not found" style reply still
                // counts as support below.
                await this.ChangeModeAsync("755", new string('a', 50));
                // Reached only when the command succeeds.
                this.canChMod = true;
                Trace.WriteLine("Probe determined that the server supports the chmod feature.", GetInfoCategory);
            }
            catch (FTPException ex)
            {
                // if we get these errors then the server does not support the chmod feature
                if (ex.Message.StartsWith("Command not implemented for that parameter", StringComparison.OrdinalIgnoreCase)
                    || ex.Message.IndexOf("command not understood", StringComparison.OrdinalIgnoreCase) != -1)
                {
                    // Only these two reply texts mean the command itself is unsupported; the first
                    // is matched at the start of the message, the second anywhere in it, both
                    // ignoring case.
                    this.canChMod = false;
                    Trace.WriteLine("Probe determined that the server does not support the chmod feature.", GetInfoCategory);
                    // Return here so the fallback below does not overwrite the false result.
                    return;
                }

                // assume that the server supports changing file permissions
                this.canChMod = true;
                // Any other FTP error, such as the probe file not existing, is taken to mean the
                // server understood CHMOD. Exceptions other than FTPException are not caught and
                // propagate out of ConnectAsync.
                Trace.WriteLine("Probe determined that the server supports the chmod feature.", GetInfoCategory);
            }
        }
    }
}
