using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.Ssh;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper
{
    /// <summary>
    ///     An implementation of IFtpConnection working with SFTP.
    /// </summary>
    public class SftpConnection : FtpConnectionBase
    {
        private readonly int defaultOther;
        private readonly int defaultOwner;
        private readonly int defaultGroup;

        private string _defaultDirectoryPermissions;
        private string _defaultFilePermissions;

        /// <summary>
        ///     Constructs a SFTP connection using SSH from EnterpriseDT.
        /// </summary>
        public SftpConnection(string username, string password, string serverAddress, int port, int timeout, string loggingDirectory = null)
            : base(username, password, serverAddress, port, timeout, loggingDirectory)
        {
            connection.Protocol = FileTransferProtocol.SFTP;

            // Setup with password auth.
            // No fall back to password or keyboard interactive was specified.
            connection.AuthenticationMethod = AuthenticationType.Password;

            // Per discussion with devs, use these constants to ensure we are connecting with the highest level of security as possible.
            connection.PreferredCipherAlgorithms = SSHCipherAlgorithm.DEFAULT_PREFERENCE;
            connection.PreferredHostKeyAlgorithms = SSHPublicKeyAlgorithm.DEFAULT_PREFERENCE;
            connection.PreferredKeyExchangeMethods = SSHKeyExchangeMethod.DEFAULT_PREFERENCE;
            connection.PreferredMACAlgorithms = SSHMACAlgorithm.DEFAULT_PREFERENCE;
            connection.PreferredCompressionAlgorithms = SSHCompressionAlgorithm.ALL;

            // Set parallel transfer mode for better performance.
            connection.ParallelTransferMode = true;

            // Default for chmod is 755
            defaultOwner = int.Parse(connection.DefaultPermissions[1].ToString());
            defaultGroup = int.Parse(connection.DefaultPermissions[2].ToString());
            defaultOther = int.Parse(connection.DefaultPermissions[3].ToString());
        }

        #region EDT implementation async methods

        /// <inheritdoc />
        public override Task CreateDirectoryAsync(string remoteDirectoryPath)
        {
            // Set the mode on the directory. This is not done on FILES because the execute bit is not desired on files.
            connection.UMask = _defaultDirectoryPermissions;

            return base.CreateDirectoryAsync(remoteDirectoryPath);
        }

        /// <inheritdoc />
        public override async Task<IEnumerable<FTPFile>> ListDirectoryInfoAsync(string path = "")
        {
            // Call the base's ListDirectoryInfoAsync to get all the FTPFiles.
            var fileInfos = await base.ListDirectoryInfoAsync(path);

            foreach (var file in fileInfos)
            {
                file.Path = file.Path.Replace("//", "/");
            }

            return fileInfos;
        }

        /// <inheritdoc />
        public override Task UploadByteArrayAsync(byte[] bytes, string remoteFilePath)
        {
            // Set the mode on the file.
            // This is not done on DIRECTORIES because the execute bit is desired on directories.
            connection.UMask = _defaultFilePermissions;

            return base.UploadByteArrayAsync(bytes, remoteFilePath);
        }

        /// <inheritdoc />
        public override Task UploadDirectoryAsync(string localDirectory, string remoteDirectory)
        {
            // Set the mode on the files. This is not done on DIRECTORIES because the execute bit is desired on directories.
            connection.UMask = _defaultFilePermissions;

            return base.UploadDirectoryAsync(localDirectory, remoteDirectory);
        }

        /// <inheritdoc />
        public override Task UploadFileAsync(string localFilePath, string remoteFilePath)
        {
            // Set the mode on the file. This is not done on DIRECTORIES because the execute bit is desired on directories.
            connection.UMask = _defaultFilePermissions;

            return base.UploadFileAsync(localFilePath, remoteFilePath);
        }

        /// <inheritdoc />
        public override Task UploadStreamAsync(System.IO.Stream localFileStream, string remoteFilePath)
        {
            // Set the mode on the file. This is not done on DIRECTORIES because the execute bit is desired on directories.
            connection.UMask = _defaultFilePermissions;

            return base.UploadStreamAsync(localFileStream, remoteFilePath);
        }

        #endregion

        #region BRASATEC specific constructs

        /// <inheritdoc />
        public override FtpConnectionType Type
        {
            get { return FtpConnectionType.Sftp; }
        }

        /// <inheritdoc />
        public override bool IsExplicit
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override bool IsWindows
        {
            get { return false; }
        }

        public override bool CanChMod
        {
            get { return true; }
        }

        public override string DefaultDirectoryPermissions
        {
            get
            {
                if (_defaultDirectoryPermissions == null)
                {
                    return $"{defaultOwner}{defaultGroup}{defaultOther}";
                }

                // These are all just to simplify the int -> string conversion.
                var directoryOwnerBits = int.Parse(_defaultDirectoryPermissions[1].ToString());
                var directoryGroupBits = int.Parse(_defaultDirectoryPermissions[2].ToString());
                var directoryOtherBits = int.Parse(_defaultDirectoryPermissions[3].ToString());

                var owner = defaultOwner - directoryOwnerBits;
                var group = defaultGroup - directoryGroupBits;
                var other = defaultOther - directoryOtherBits;
                return $"{owner}{group}{other}";
            }
            set
            {
                // If one of the permissions fail to a parse to an int, throw an argument exception against the directory permissions string.
                // Parse as an int, then use a string interpolation format to combine them.
                if (!int.TryParse(value[0].ToString(), out int defaultOwnerBits))
                {
                    throw new ArgumentException("The permission string passed in did not parse to a valid owner permission.", nameof(value));
                }

                if (!int.TryParse(value[1].ToString(), out int defaultGroupBits))
                {
                    throw new ArgumentException("The permission string passed in did not parse to a valid group permission.", nameof(value));
                }

                if (!int.TryParse(value[2].ToString(), out int defaultOtherBits))
                {
                    throw new ArgumentException("The permission string passed in did not parse to a valid other permission.", nameof(value));
                }

                int owner = defaultOwner & ~defaultOwnerBits;
                int group = defaultGroup & ~defaultGroupBits;
                int other = defaultOther & ~defaultOtherBits;
                _defaultDirectoryPermissions = $"0{owner}{group}{other}";
            }
        }

        public override string DefaultFilePermissions
        {
            get
            {
                if (_defaultFilePermissions == null)
                {
                    return $"{defaultOwner}{defaultGroup}{defaultOther}";
                }

                // These are all just to simplify the int -> string conversion.
                var fileOwnerBits = int.Parse(_defaultFilePermissions[1].ToString());
                var fileGroupBits = int.Parse(_defaultFilePermissions[2].ToString());
                var fileOtherBits = int.Parse(_defaultFilePermissions[3].ToString());

                var owner = defaultOwner - fileOwnerBits;
                var group = defaultGroup - fileGroupBits;
                var other = defaultOther - fileOtherBits;
                return $"{owner}{group}{other}";
            }
            set
            {
                if (!int.TryParse(value[0].ToString(), out int defaultOwnerBits))
                {
                    throw new ArgumentException("The permission string passed in did not parse to a valid owner permission.", nameof(value));
                }

                if (!int.TryParse(value[1].ToString(), out int defaultGroupBits))
                {
                    throw new ArgumentException("The permission string passed in did not parse to a valid group permission.", nameof(value));
                }

                if (!int.TryParse(value[2].ToString(), out int defaultOtherBits))
                {
                    throw new ArgumentException("The permission string passed in did not parse to a valid other permission.", nameof(value));
                }

                int owner = defaultOwner & ~defaultOwnerBits;
                int group = defaultGroup & ~defaultGroupBits;
                int other = defaultOther & ~defaultOtherBits;
                _defaultFilePermissions = $"0{owner}{group}{other}";
            }
        }

        #endregion
    }
}
