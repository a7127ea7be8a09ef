namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Abstractions
{
    public interface IFtpConnectionFactory
    {
        /// <summary>
        ///     Creates an IFtpConnection with the provided parameters.
        /// </summary>
        /// <param name="ftpConnectionType">The FTP connection type to create.</param>
        /// <param name="username">The username used to connect to the server.</param>
        /// <param name="password">The password used to connect to the server.</param>
        /// <param name="serverAddress">The server address and protocol header if FTP/S.</param>
        /// <param name="port">The port used to connect to the server if not using the default port per protocol.</param>
        /// <param name="lowerPort">The lower port range used in active ftp and ftps connections. Requires higher port if specified.</param>
        /// <param name="higherPort">The higher port range used in acgive ftp and ftps connections. Requires lower port if specified.</param>
        /// <param name="isPassive">Determines if the connection will use passive (client or server connects) or active (server or client connects) mode.</param>
        /// <param name="isExplicit">Determines if the connection will use implicit ftps vs explicit ftps.</param>
        /// <param name="timeout">Returns the connection's timeout length in milliseconds.</param>
        /// <param name="loggingDirectory">The logging directory to log the ftp connection to a file.</param>
        /// <param name="logPrefix">The start of the log file names; null uses the entry assembly's name.</param>
        IFtpConnection Create(FtpConnectionType ftpConnectionType, string username, string password, string serverAddress,
            int? port = null, int? lowerPort = null, int? higherPort = null,
            bool isPassive = true, bool isExplicit = false, int timeout = 120000,
            string loggingDirectory = null, string logPrefix = null);
    }
}
