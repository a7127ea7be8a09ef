/*
 * Sets up a plain FTP connection over the shared base. It picks the FTP protocol and a passive or
 * active data mode, and can optionally set the active port range.
 */
namespace EnterpriseDT.Net.Ftp.Wrapper
{
    /// <summary>
    /// This class represents a plain FTP connection.
    /// </summary>
    public class FtpConnection : BasicFtpConnection
    {
        public FtpConnection(string username, string password, string serverAddress, int port, bool isPassive, string loggingDirectory = null)
            : base(username, password, serverAddress, port, loggingDirectory)
        {
            (connection as FTPConnection).Protocol = FileTransferProtocol.FTP;
            (connection as FTPConnection).ConnectMode = isPassive ? FTPConnectMode.PASV : FTPConnectMode.ACTIVE;
        }

        /// <summary>
        /// This runs the simpler constructor first and then sets the active port range. The range
        /// is stored even when isPassive is true.
        /// </summary>
        public FtpConnection(string username, string password, string serverAddress, int port, int lowerPort, int higherPort, bool isPassive, string loggingDirectory = null)
            : this(username, password, serverAddress, port, isPassive, loggingDirectory)
        {
            (connection as FTPConnection).ActivePortRange.LowPort = lowerPort;
            (connection as FTPConnection).ActivePortRange.HighPort = higherPort;
        }

        public override FtpConnectionType Type
        {
            get { return FtpConnectionType.Ftp; }
        }

        /// <summary>
        /// Always false for this type.
        /// </summary>
        public override bool IsExplicit
        {
            get { return false; }
        }
    }
}
