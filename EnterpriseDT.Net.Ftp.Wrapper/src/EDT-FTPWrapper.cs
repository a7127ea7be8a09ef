using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.Ftp.Ssl;
using EnterpriseDT.Net.Ftp.Wrapper.Internal;
using EnterpriseDT.Net.Ssh;

namespace EnterpriseDT.Net.Ftp.Wrapper
{
    #region FtpConnectionFactory class

    public class FtpConnectionFactory : IFtpConnectionFactory
    {
        #region IFtpConnectionFactory implementation

        /// <summary>
        /// Creates a new IFtpConnection instance
        /// </summary>
        /// <param name="ftpConnectionType">The connection type, e.g. Ftp, Fpts, or Sftp.</param>
        /// <param name="username">The username to use for the connection.</param>
        /// <param name="password">The password to use for the connection.</param>
        /// <param name="serverAddress">The server address, e.g. "ftp.somedomain.com".</param>
        /// <param name="port">[Optional] The server port.  If not specified, the default is used according to the connection type.</param>
        /// <param name="lowerPort">[Optional] The lower port to use in the active port range.</param>
        /// <param name="higherPort">[Optional] The higher port to use in the active port range.</param>
        /// <param name="isPassive">[Optional] Declares whether the server connection should be passive.</param>
        /// <param name="isExplicit">[Optional] Declares whether the server connection should be explicit (default for FTPS is implicit).</param>
        /// <param name="loggingDirectory">[Optional] Declares whether the connection should log activity.</param>
        /// <exception cref="System.ArgumentException">
        /// </exception>
        public IFtpConnection Create(FtpConnectionType ftpConnectionType, string username, string password, string serverAddress, int? port  = null, int? lowerPort = null, int? higherPort = null, bool isPassive = true, bool isExplicit = false, string loggingDirectory = null)
        {
            switch (ftpConnectionType)
            {
                case FtpConnectionType.Ftp:
                    return CreateFtp(username, password, serverAddress, port, lowerPort, higherPort, isPassive, loggingDirectory);
                case FtpConnectionType.Ftps:
                    return CreateFtps(username, password, serverAddress, port, lowerPort, higherPort, isPassive, isExplicit, loggingDirectory);
                case FtpConnectionType.Sftp:
                    return CreateSftp(username, password, serverAddress, port, loggingDirectory);
                default:
                    throw new ArgumentException("Invalid FTP connection type: " + ftpConnectionType + ".", "FtpConnectionType");
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns a new FtpConnection instance.
        /// </summary>
        /// <param name="username">The username to use for the connection.</param>
        /// <param name="password">The password to use for the connection.</param>
        /// <param name="serverAddress">The server address, e.g. "ftp.somedomain.com".</param>
        /// <param name="port">[Optional] The server port.  If not specified, the default is used.</param>
        /// <param name="lowerPort">[Optional] The lower port to use in the active port range.</param>
        /// <param name="higherPort">[Optional] The higher port to use in the active port range.</param>
        /// <param name="isPassive">[Optional] Declares whether the server connection should be passive.</param>
        /// <param name="loggingDirectory">[Optional] Declares whether the connection should log activity.</param>
        private IFtpConnection CreateFtp(string username, string password, string serverAddress, int? port, int? lowerPort, int? higherPort, bool isPassive, string loggingDirectory)
        {
            port = port ?? InternalConstants.DefaultFtpPort;

            if (lowerPort != null && higherPort == null)
            {
                throw new ArgumentException("A higher port must be provided if a lower port is provided.", "higherPort");
            }

            if (lowerPort == null && higherPort != null)
            {
                throw new ArgumentException("A lower port must be provided if a higher port is provided.", "lowerPort");
            }

            if (lowerPort != null && higherPort != null)
            {
                return new FtpConnection(username, password, serverAddress, (int)port, (int)lowerPort, (int)higherPort, isPassive, loggingDirectory);
            }

            return new FtpConnection(username, password, serverAddress, (int)port, isPassive, loggingDirectory);
        }

        /// <summary>
        /// Returns a new FtpsConnection instance.
        /// </summary>
        /// <param name="username">The username to use for the connection.</param>
        /// <param name="password">The password to use for the connection.</param>
        /// <param name="serverAddress">The server address, e.g. "ftp.somedomain.com".</param>
        /// <param name="port">[Optional] The server port.  If not specified, the default is used.</param>
        /// <param name="lowerPort">[Optional] The lower port to use in the active port range.</param>
        /// <param name="higherPort">[Optional] The higher port to use in the active port range.</param>
        /// <param name="isPassive">[Optional] Declares whether the server connection should be passive.</param>
        /// <param name="isExplicit">[Optional] Declares whether the server connection should be explicit.</param>
        /// <param name="loggingDirectory">[Optional] Declares whether the connection should log activity.</param>
        private IFtpConnection CreateFtps(string username, string password, string serverAddress, int? port, int? lowerPort, int? higherPort, bool isPassive, bool isExplicit, string loggingDirectory)
        {
            if (port == null)
            {
                port = isExplicit ? InternalConstants.DefaultFtpsExplicitPort : InternalConstants.DefaultFtpsImplicitPort;
            }

            if (lowerPort != null && higherPort == null)
            {
                throw new ArgumentException("A higher port must be provided if a lower port is provided.", "higherPort");
            }

            if (lowerPort == null && higherPort != null)
            {
                throw new ArgumentException("A lower port must be provided if a higher port is provided.", "lowerPort");
            }

            if (lowerPort != null && higherPort != null)
            {
                return new FtpsConnection(username, password, serverAddress, (int)port, (int)lowerPort, (int)higherPort, isPassive, isExplicit, loggingDirectory);
            }

            return new FtpsConnection(username, password, serverAddress, (int)port, isPassive, isExplicit, loggingDirectory);
        }

        /// <summary>
        /// Returns a new SftpConnection instance.
        /// </summary>
        /// <param name="username">The username to use for the connection.</param>
        /// <param name="password">The password to use for the connection.</param>
        /// <param name="serverAddress">The server address, e.g. "ftp.somedomain.com".</param>
        /// <param name="port">[Optional] The server port.  If not specified, the default is used.</param>
        /// <param name="loggingDirectory">[Optional] Declares whether the connection should log activity.</param>
        private IFtpConnection CreateSftp(string username, string password, string serverAddress, int? port, string loggingDirectory)
        {
            port = port ?? InternalConstants.DefaultSftpPort;

            return new SftpConnection(username, password, serverAddress, (int)port, loggingDirectory);
        }

        #endregion
    }

    #endregion

    #region FtpsConnection

    public class FtpsConnection : BasicFtpConnection
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FtpsConnection" /> class.
        /// </summary>
        /// <param name="username">The username to use for the connection.</param>
        /// <param name="password">The password to use for the connection.</param>
        /// <param name="serverAddress">The server address, e.g. "ftp.somedomain.com".</param>
        /// <param name="port">The server port.  If not specified, the default is used.</param>
        /// <param name="isPassive">[Optional] Declares whether the server connection should be passive.</param>
        /// <param name="isExplicit">[Optional] Declares whether the server connection should be explicit.</param>
        /// <param name="loggingDirectory">[Optional] Declares whether the connection should log activity.</param>
        public FtpsConnection(string username, string password, string serverAddress, int port, bool isPassive, bool isExplicit, string loggingDirectory = null)
            : base(username, password, serverAddress, port, loggingDirectory)
        {
            // Set port protocol
            connection.Protocol = isExplicit ? FileTransferProtocol.FTPSExplicit : FileTransferProtocol.FTPSImplicit;

            // Set passive mode
            connection.ConnectMode = isPassive ? FTPConnectMode.PASV : FTPConnectMode.ACTIVE;

            // Setup secure session options
            connection.ServerValidation = SecureFTPServerValidationType.Automatic;
            connection.AutoSecure = true;

            connection.CipherSuites =
                SSLFTPCipherSuite.CS_AES_128_CBC_SHA |
                SSLFTPCipherSuite.CS_AES_256_CBC_SHA |
                SSLFTPCipherSuite.CS_RSA_WITH_3DES_EDE_CBC_SHA |
                SSLFTPCipherSuite.CS_ECDHE_RSA_WITH_AES_128_CBC_SHA |
                SSLFTPCipherSuite.CS_ECDHE_RSA_WITH_AES_128_SHA256 |
                SSLFTPCipherSuite.CS_ECDHE_RSA_WITH_AES_256_CBC_SHA |
                SSLFTPCipherSuite.CS_ECDHE_RSA_WITH_AES_256_SHA384;

            connection.MinSSLVersion = SSLFTPSSLVersion.TLS1;

            connection.UseSessionResumption = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FtpsConnection" /> class.
        /// </summary>
        /// <param name="username">The username to use for the connection.</param>
        /// <param name="password">The password to use for the connection.</param>
        /// <param name="serverAddress">The server address, e.g. "ftp.somedomain.com".</param>
        /// <param name="port">The server port.  If not specified, the default is used.</param>
        /// <param name="lowerPort">The lower port to use in the active port range.</param>
        /// <param name="higherPort">The higher port to use in the active port range.</param>
        /// <param name="isPassive">[Optional] Declares whether the server connection should be passive.</param>
        /// <param name="isExplicit">[Optional] Declares whether the server connection should be explicit.</param>
        /// <param name="loggingDirectory">[Optional] Declares whether the connection should log activity.</param>
        public FtpsConnection(string username, string password, string serverAddress, int port, int lowerPort, int higherPort, bool isPassive, bool isExplicit, string loggingDirectory = null)
            : this(username, password, serverAddress, port, isPassive, isExplicit, loggingDirectory)
        {
            // Set active port range if applicable
            connection.ActivePortRange.LowPort = lowerPort;
            connection.ActivePortRange.HighPort = higherPort;
        }
        #endregion

        #region Overridable (protected) properties

        /// <summary>
        /// Gets the FTP(s) connection type.
        /// </summary>
        /// <value>The FTP(s) connection type.</value>
        public override FtpConnectionType Type
        {
            get
            {
                return FtpConnectionType.Ftps;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is explicit.
        /// </summary>
        /// <value><c>true</c> if this instance is explicit; otherwise, <c>false</c>.</value>
        public override bool IsExplicit
        {
            get
            {
                return connection.Protocol == FileTransferProtocol.FTPSExplicit;
            }
        }

        #endregion

    }

    #endregion

    #region SftpConnection

    public class SftpConnection : FtpConnectionBase
    {
        private readonly int defaultOther;
        private readonly int defaultOwner;
        private readonly int defaultGroup;
        private string defaultDirectoryPermissions;
        private string defaultFilePermissions;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SftpConnection" /> class.
        /// </summary>
        /// <param name="username">The username to use for the upload.</param>
        /// <param name="password">The password to use for the upload.</param>
        /// <param name="serverAddress">The server address, e.g. "ftp.somedomain.com".</param>
        /// <param name="port">[Optional] The port to use for the SFTP connection.</param>
        /// <param name="loggingDirectory">[Optional] Declares whether the connection should log activity.</param>
        public SftpConnection(string username, string password, string serverAddress, int port, string loggingDirectory = null)
            : base(username, password, serverAddress, port, loggingDirectory)
        {
            // SSH settings
            connection.Protocol = FileTransferProtocol.SFTP;
            connection.AuthenticationMethod = AuthenticationType.PASSWORD_KEYBOARD_INTERACTIVE;
            connection.PreferredCipherAlgorithms = SSHCipherAlgorithm.AES_128_CBC | SSHCipherAlgorithm.AES_128_CTR | SSHCipherAlgorithm.AES_192_CBC | SSHCipherAlgorithm.AES_192_CTR;
            connection.PreferredHostKeyAlgorithms = SSHPublicKeyAlgorithm.SSH_RSA | SSHPublicKeyAlgorithm.SSH_DSA | SSHPublicKeyAlgorithm.ECDSA;
            connection.PreferredKeyExchangeMethods = SSHKeyExchangeMethod.GENERIC | SSHKeyExchangeMethod.GROUP14 | SSHKeyExchangeMethod.EC | SSHKeyExchangeMethod.EC256;
            connection.PreferredMACAlgorithms = SSHMACAlgorithm.SHA1;
            connection.PreferredCompressionAlgorithms = SSHCompressionAlgorithm.ZLIB | SSHCompressionAlgorithm.ZLIB_OPENSSH | SSHCompressionAlgorithm.NONE;

            connection.ParallelTransferMode = true;

            // Set default permissions
            defaultOwner = int.Parse(connection.DefaultPermissions[1].ToString());
            defaultGroup = int.Parse(connection.DefaultPermissions[2].ToString());
            defaultOther = int.Parse(connection.DefaultPermissions[3].ToString());
        }

        #endregion

        #region Overridable (protected) properties

        /// <summary>
        /// Gets the FTP(s) connection type.
        /// </summary>
        /// <value>The FTP(s) connection type.</value>
        public override FtpConnectionType Type
        {
            get
            {
                return FtpConnectionType.Sftp;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is explicit.
        /// SFTP connections are implicit by nature, so will always return false.
        /// </summary>
        /// <value><c>true</c> if this instance is explicit; otherwise, <c>false</c>.</value>
        public override bool IsExplicit => false;

        /// <summary>
        /// Gets a value indicating whether the SFTP server uses Windows.
        /// SFTP connections never use the Windows operating system, so will always return false.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the server uses Windows; otherwise, <c>false</c>.
        /// </value>
        public override bool IsWindows => false;

        /// <summary>
        /// Gets a value indicating whether this instance can change permissions (chmod) of remote files.
        /// </summary>
        /// <value><c>true</c> if this instance can ch mod; otherwise, <c>false</c>.</value>
        public override bool CanChMod => true;

        /// <summary>
        /// Gets or sets the default directory permissions.
        /// </summary>
        /// <value>The default directory permissions.</value>
        public override string DefaultDirectoryPermissions
        {
            get
            {
                var umask = defaultDirectoryPermissions ?? "0000";
                var ownerInput = int.Parse(umask[1].ToString());
                var groupInput = int.Parse(umask[2].ToString());
                var otherInput = int.Parse(umask[3].ToString());

                var owner = defaultOwner - ownerInput;
                var group = defaultGroup - groupInput;
                var other = defaultOther - otherInput;

                return string.Format("{0}{1}{2}", owner, group, other);
            }

            set
            {
                int ownerInput;
                if (!int.TryParse(value[0].ToString(), out ownerInput))
                {
                    throw new ArgumentException("The permission string passed in did not parse to a valid owner permission.", "value");
                }

                int groupInput;
                if (!int.TryParse(value[1].ToString(), out groupInput))
                {
                    throw new ArgumentException("The permission string passed in did not parse to a valid group permission.", "value");
                }

                int otherInput;
                if (!int.TryParse(value[2].ToString(), out otherInput))
                {
                    throw new ArgumentException("The permission string passed in did not parse to a valid other permission.", "value");
                }

                var owner = defaultOwner - ownerInput;
                var group = defaultGroup - groupInput;
                var other = defaultOther - otherInput;

                defaultDirectoryPermissions = string.Format("0{0}{1}{2}", owner, group, other);
            }
        }

        /// <summary>
        /// Gets or sets the default file permissions.
        /// </summary>
        /// <value>The default file permissions.</value>
        public override string DefaultFilePermissions
        {
            get
            {
                var umask = defaultFilePermissions ?? "0000";
                var ownerInput = int.Parse(umask[1].ToString());
                var groupInput = int.Parse(umask[2].ToString());
                var otherInput = int.Parse(umask[3].ToString());

                var owner = defaultOwner - ownerInput;
                var group = defaultGroup - groupInput;
                var other = defaultOther - otherInput;

                return string.Format("{0}{1}{2}", owner, group, other);
            }

            set
            {
                int ownerInput;
                if (!int.TryParse(value[0].ToString(), out ownerInput))
                {
                    throw new ArgumentException("The permission string passed in did not parse to a valid owner permission.", "value");
                }

                int groupInput;
                if (!int.TryParse(value[1].ToString(), out groupInput))
                {
                    throw new ArgumentException("The permission string passed in did not parse to a valid group permission.", "value");
                }

                int otherInput;
                if (!int.TryParse(value[2].ToString(), out otherInput))
                {
                    throw new ArgumentException("The permission string passed in did not parse to a valid other permission.", "value");
                }

                var owner = defaultOwner - ownerInput;
                var group = defaultGroup - groupInput;
                var other = defaultOther - otherInput;

                defaultFilePermissions = string.Format("0{0}{1}{2}", owner, group, other);
            }
        }
        #endregion

        #region IFtpConnection async methods

        /// <summary>
        /// Changes the file mode (permissions) of the file at the specified path.
        /// </summary>
        /// <param name="permissions">The permissions.</param>
        /// <param name="remoteFilePath">The path of the file for which the file mode should be updated.</param>
        public override async Task ChangeModeAsync(string permissions, string remoteFilePath)
        {
            await connection.SendCommandAsync("SITE CHMOD " + permissions + " " + remoteFilePath).ConfigureAwait(false);
        }

        /// <summary>
        /// Creates the remote directory, forming nested directories based on the directory path.
        /// </summary>
        /// <param name="remoteDirectoryPath">The remote directory path.</param>
        public override Task CreateDirectoryAsync(string remoteDirectoryPath)
        {
            connection.UMask = defaultDirectoryPermissions;

            return base.CreateDirectoryAsync(remoteDirectoryPath);
        }

        /// <summary>
        /// List the contents of the specified directory, including subdirectories.
        /// </summary>
        /// <param name="path">The path of the directory to list.</param>
        public override async Task<IEnumerable<FTPFile>> ListDirectoryInfoAsync(string path = "")
        {
            var files = await base.ListDirectoryInfoAsync(path);

            // SFTP adds extra slashes, so we need to replace them
            foreach (var file in files)
            {
                file.Path = file.Path.Replace("//", "/");
            }

            return files;
        }

        /// <summary>
        /// Uploads the specified byte array to the remote file path.
        /// </summary>
        /// <param name="bytes">The byte array.</param>
        /// <param name="remoteFilePath">The remote file path.</param>
        public override Task UploadByteArrayAsync(byte[] bytes, string remoteFilePath)
        {
            connection.UMask = defaultFilePermissions;

            return base.UploadByteArrayAsync(bytes, remoteFilePath);
        }

        /// <summary>
        /// Uploads the specified directory to the remote directory. Does not upload subdirectories.
        /// </summary>
        /// <param name="localDirectory">The local directory.</param>
        /// <param name="remoteDirectory">The remote directory.</param>
        public override Task UploadDirectoryAsync(string localDirectory, string remoteDirectory)
        {
            connection.UMask = defaultFilePermissions;

            return base.UploadDirectoryAsync(localDirectory, remoteDirectory);
        }

        /// <summary>
        /// Uploads a local file to the remote file path.
        /// </summary>
        /// <param name="localFilePath">The local file path.</param>
        /// <param name="remoteFilePath">The remote file path.</param>
        public override Task UploadFileAsync(string localFilePath, string remoteFilePath)
        {
            connection.UMask = defaultFilePermissions;

            return base.UploadFileAsync(localFilePath, remoteFilePath);
        }

        /// <summary>
        /// Uploads the specified stream to the remote file path.
        /// </summary>
        /// <param name="localFileStream">The local file stream.</param>
        /// <param name="remoteFilePath">The remote file path.</param>
        public override Task UploadStreamAsync(Stream localFileStream, string remoteFilePath)
        {
            connection.UMask = defaultFilePermissions;

            return base.UploadStreamAsync(localFileStream, remoteFilePath);
        }
        #endregion
    }

    #endregion
}
