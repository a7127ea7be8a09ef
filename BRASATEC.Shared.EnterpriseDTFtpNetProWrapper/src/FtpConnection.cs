namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper
{
    using EnterpriseDT.Net.Ftp;

    /// <summary>
    /// Normal FTP connection implementation.
    /// </summary>
    internal class FtpConnection : BasicFtpConnection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FtpConnection"/> class.
        /// Initializes an instance of the FtpConnection class.
        /// </summary>
        /// <param name="username">Username to authenticate with.</param>
        /// <param name="password">Password to authenticate with.</param>
        /// <param name="serverAddress">Host name or IP address to connect to.</param>
        /// <param name="port">Port number to connect to.</param>
        /// <param name="isPassive">Whether to enter passive mode, which helps with networking firewall configurations.</param>
        /// <param name="timeout">Milliseconds to wait for connection to timeout.</param>
        /// <param name="loggingDirectory">Directory to store logging output to.</param>
        public FtpConnection(
            string username,
            string password,
            string serverAddress,
            int port,
            bool isPassive,
            int timeout,
            string loggingDirectory = null)
            : base(username, password, serverAddress, port, timeout, loggingDirectory)
        {
            // The protocol and mode are set at construction, before any connect, so they apply to
            // the first session.
            this.connection.Protocol = FileTransferProtocol.FTP;
            // Passive mode has the client open the data connection; active mode has the server
            // connect back to the client.
            this.connection.ConnectMode = isPassive ? FTPConnectMode.PASV : FTPConnectMode.ACTIVE;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FtpConnection"/> class.
        /// Initializes an instance of the FtpConnection class.
        /// </summary>
        /// <param name="username">Username to authenticate with.</param>
        /// <param name="password">Password to authenticate with.</param>
        /// <param name="serverAddress">Host name or IP address to connect to.</param>
        /// <param name="port">Port number to connect to.</param>
        /// <param name="lowerPort">The lower boundary of the port range used in active FTP connections.</param>
        /// <param name="higherPort">The higher boundary of the port range used in active FTP connections.</param>
        /// <param name="isPassive">Whether to enter passive mode, which helps with networking firewall configurations.</param>
        /// <param name="timeout">Milliseconds to wait for connection to timeout.</param>
        /// <param name="loggingDirectory">Directory to store logging output to.</param>
        public FtpConnection(
            string username,
            string password,
            string serverAddress,
            int port,
            int lowerPort,
            int higherPort,
            bool isPassive,
            int timeout,
            string loggingDirectory = null)
            : this(username, password, serverAddress, port, isPassive, timeout, loggingDirectory)
        {
            // The range is set after the chained constructor has already chosen the mode, and it
            // is stored even when passive mode is selected. Values pass straight through without
            // checking that the low port is not above the high port.
            this.connection.ActivePortRange.LowPort = lowerPort;
            this.connection.ActivePortRange.HighPort = higherPort;
        }

        /// <summary>
        /// Gets the type of connection.
        /// </summary>
        public override FtpConnectionType Type { get { return FtpConnectionType.Ftp; } }

        /// <summary>
        /// Gets a value indicating whether or not the connection is an explicit connection on a secure port.
        /// </summary>
        public override bool IsExplicit { get { return false; } }
    }
}
