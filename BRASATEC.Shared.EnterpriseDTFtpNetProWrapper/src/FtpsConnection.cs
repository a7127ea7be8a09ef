using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.Ftp.Ssl;

namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper
{
    /// <summary>
    ///     An implementation of IFtpConnection working with FTPS.
    /// </summary>
    internal class FtpsConnection : BasicFtpConnection
    {
        /// <summary>
        ///     Constructs a FTP/S connection from EnterpriseDT.
        /// </summary>
        public FtpsConnection(string username, string password, string serverAddress, int port, bool isPassive, bool isExplicit, int timeout, string loggingDirectory = null)
            : base(username, password, serverAddress, port, timeout, loggingDirectory)
        {
            // IsExplicit reads this Protocol value back, so it is the only record of explicit
            // versus implicit mode.
            connection.Protocol = isExplicit ? FileTransferProtocol.FTPSExplicit : FileTransferProtocol.FTPSImplicit;
            connection.ConnectMode = isPassive ? FTPConnectMode.PASV : FTPConnectMode.ACTIVE;

            // Explicit vs implicit should be very similar settings wise (the difference is in if encryption or not)
            connection.ServerValidation = SecureFTPServerValidationType.Automatic;
            connection.AutoSecure = true;
            // The flags are OR-combined, so only these two AES suites are offered during the
            // handshake.
            connection.CipherSuites = SSLFTPCipherSuite.TLS_RSA_WITH_AES_128_CBC_SHA | SSLFTPCipherSuite.TLS_RSA_WITH_AES_256_CBC_SHA;
            connection.MinSSLVersion = SSLFTPSSLVersion.TLSv1;
            connection.UseSessionResumption = true;
        }

        /// <summary>
        ///     Constructs an FTP/S connection from EnterpriseDT.
        /// </summary>
        public FtpsConnection(string username, string password, string serverAddress, int port, int lowerPort, int higherPort, bool isPassive, bool isExplicit, int timeout, string loggingDirectory = null)
            : this(username, password, serverAddress, port, isPassive, isExplicit, timeout, loggingDirectory)
        {
            // Set port ranges.
            connection.ActivePortRange.LowPort = lowerPort;
            // The chained constructor runs first, so the range is applied after protocol and TLS
            // setup. It goes on ActivePortRange whatever isPassive is.
            connection.ActivePortRange.HighPort = higherPort;
        }

        /// <inheritdoc />
        public override FtpConnectionType Type
        {
            get { return FtpConnectionType.Ftps; }
        }

        /// <inheritdoc />
        public override bool IsExplicit
        {
            // Derived from Protocol rather than stored, so it cannot drift from the mode actually
            // set.
            get { return connection.Protocol == FileTransferProtocol.FTPSExplicit; }
        }
    }
}
