/*
 * Configures the base connection for plain FTP, with passive or active data connections and an
 * optional port range for active mode.
 */
using EnterpriseDT.Net.Ftp;

namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Core
{
    using BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Abstractions;

    internal class FtpConnection : BasicFtpConnection
    {
        #region Constructors

        public FtpConnection(
         string username,
         string password,
         string serverAddress,
         int port,
         bool isPassive,
         int timeout,
         string loggingDirectory,
         string logPrefix)
         : base(username, password, serverAddress, port, timeout, loggingDirectory, logPrefix)
        {
            Connection.Protocol = FileTransferProtocol.FTP;
            // isPassive true selects PASV; false selects ACTIVE.
            Connection.ConnectMode = isPassive ? FTPConnectMode.PASV : FTPConnectMode.ACTIVE;
        }

        /// <summary>
        /// Runs the constructor above first, then sets the local port range. The range is set even
        /// when isPassive is true.
        /// </summary>
        public FtpConnection(
         string username,
         string password,
         string serverAddress,
         int port,
         int lowerPort,
         int higherPort,
         bool isPassive,
         int timeout,
         string loggingDirectory,
         string logPrefix)
         : this(username, password, serverAddress, port, isPassive, timeout, loggingDirectory, logPrefix)
        {
            Connection.ActivePortRange.LowPort = lowerPort;
            Connection.ActivePortRange.HighPort = higherPort;
        }

        #endregion

        #region Properties

        public override FtpConnectionType Type
        {
            get { return FtpConnectionType.Ftp; }
        }

        /// <summary>
        /// This class always reports false.
        /// </summary>
        public override bool IsExplicit
        {
            get { return false; }
        }

        #endregion
    }
}
