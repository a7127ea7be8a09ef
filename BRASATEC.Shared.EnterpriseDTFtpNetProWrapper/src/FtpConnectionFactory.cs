/*
 * Turns a connection type plus credentials and optional port settings into a configured
 * IFtpConnection. Create dispatches on the type to one private builder per protocol. Each builder
 * fills in a protocol default port when none is given. The FTP and FTPS builders also require an
 * active port range to be given as a complete pair, then pick the constructor overload with or
 * without the range.
 */
namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper
{
    public class FtpConnectionFactory : IFtpConnectionFactory
    {
        public IFtpConnection Create(FtpConnectionType ftpConnectionType, string username, string password, string serverAddress,
            int? port = null, int? lowerPort = null, int? higherPort = null,
            bool isPassive = true, bool isExplicit = false, int timeout = 120000,
            string loggingDirectory = null)
        {
            // Each case forwards only the arguments its protocol uses; for example, SFTP drops
            // lowerPort, higherPort, isPassive and isExplicit.
            switch (ftpConnectionType)
            {
                case FtpConnectionType.Ftp:
                    return CreateFtp(username, password, serverAddress,
                        port, lowerPort, higherPort,
                        isPassive, timeout, loggingDirectory);

                case FtpConnectionType.Ftps:
                    return CreateFtps(username, password, serverAddress,
                        port, lowerPort, higherPort,
                        isPassive, isExplicit, timeout, loggingDirectory);

                case FtpConnectionType.Sftp:
                    return CreateSftp(username, password, serverAddress,
                        port, timeout, loggingDirectory);

                // FtpConnectionType.Auto has no case, so it throws here just like an undefined
                // enum value.
                default:
                    throw new System.ArgumentException($"Invalid FTP connection type: {ftpConnectionType}.", nameof(FtpConnectionType));
            }
        }

        private IFtpConnection CreateFtp(string username, string password, string serverAddress,
            int? port, int? lowerPort, int? higherPort,
            bool isPassive, int timeout, string loggingDirectory)
        {
            // A null port becomes 21 for plain FTP; any port the caller gives, including 0, is
            // passed on unchanged.
            if (port == null)
            {
                port = InternalConstants.DefaultFtpPort;
            }

            // Exactly one port range value is present: throw exception.
            if (lowerPort != null && higherPort == null)
            {
                throw new System.ArgumentException("A higher port must be provided if a lower port is provided.", nameof(higherPort));
            }

            if (lowerPort == null && higherPort != null)
            {
                throw new System.ArgumentException("A lower port must be provided if a higher port is provided.", nameof(lowerPort));
            }

            // With both ends given, e.g. 50000 and 50100, the range overload is used; with
            // neither, the plain overload below runs.
            if (lowerPort != null && higherPort != null)
            {
                return new FtpConnection(username, password, serverAddress, port.Value, lowerPort.Value, higherPort.Value, isPassive, timeout, loggingDirectory);
            }

            return new FtpConnection(username, password, serverAddress, port.Value, isPassive, timeout, loggingDirectory);
        }

        private IFtpConnection CreateFtps(string username, string password, string serverAddress,
            int? port, int? lowerPort, int? higherPort,
            bool isPassive, bool isExplicit, int timeout, string loggingDirectory)
        {
            // Implicit FTPS defaults to 990 while explicit FTPS defaults to 21, so
            // isExplicit=false with no port yields 990.
            if (port == null)
            {
                port = isExplicit ? InternalConstants.DefaultFtpsExplicitPort : InternalConstants.DefaultFtpsImplicitPort;
            }

            // Exactly one port range value is present: throw exception.
            if (lowerPort != null && higherPort == null)
            {
                throw new System.ArgumentException("A higher port must be provided if a lower port is provided.", nameof(higherPort));
            }

            if (lowerPort == null && higherPort != null)
            {
                throw new System.ArgumentException("A lower port must be provided if a higher port is provided.", nameof(lowerPort));
            }

            // As for plain FTP, a complete range pair selects the overload that also stores the
            // active port range.
            if (lowerPort != null && higherPort != null)
            {
                return new FtpsConnection(username, password, serverAddress, port.Value, lowerPort.Value, higherPort.Value, isPassive, isExplicit, timeout, loggingDirectory);
            }

            return new FtpsConnection(username, password, serverAddress, port.Value, isPassive, isExplicit, timeout, loggingDirectory);
        }

        /// <summary>
        /// SFTP takes only a port, defaulting to 22 when null; no port range or mode flags apply on
        /// this path.
        /// </summary>
        private IFtpConnection CreateSftp(string username, string password, string serverAddress, int? port, int timeout, string loggingDirectory)
        {
            if (port == null)
            {
                port = InternalConstants.DefaultSftpPort;
            }

            return new SftpConnection(username, password, serverAddress, port.Value, timeout, loggingDirectory);
        }
    }
}
