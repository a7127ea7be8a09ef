using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.Ftp.Ssl;
using EnterpriseDT.Net.Ssh;

using BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Abstractions;

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Core;

/// <summary>
/// enterpriseDT.NET wrapper around an <see cref="FTPConnection"/> for SFTP connections.
/// </summary>
public class SftpConnection : FtpConnectionBase
{
	private readonly int _defaultOther;
	private readonly int _defaultOwner;
	private readonly int _defaultGroup;

	private string _defaultDirectoryPermissions;
	private string _defaultFilePermissions;

	/// <summary>
	/// Constructs an <see cref="SSHFTPConnection"/> and sets up a series of normally same default values.
	/// </summary>
	/// <param name="username">
	/// The username of the account to use for the SFTP connection.
	/// </param>
	/// <param name="password">
	/// The password of the account to use for the SFTP connection.
	/// </param>
	/// <param name="serverAddress">
	/// The address of the SFTP server.
	/// </param>
	/// <param name="port">
	/// The port to use for connecting to the SFTP server.
	/// </param>
	public SftpConnection(string username, string password, string serverAddress, int port, int timeout, string loggingDirectory, string logPrefix) :
		base(username, password, serverAddress, port, timeout, loggingDirectory, logPrefix)
	{
		this.Connection.Protocol = FileTransferProtocol.SFTP;
		this.Connection.AuthenticationMethod = AuthenticationType.PASSWORD_KBDINTERACTIVE;

		// Enable compressions to speed things up:
		this.Connection.PreferredCipherAlgorithms = SSHCipherAlgorithm.DIFFIE_HELLMAN_GROUP14_SHA1 | SSHCipherAlgorithm.DIFFIE_HELLMAN_GROUP_EXCHANGE_SHA1 | SSHCipherAlgorithm.DIFFIE_HELLMAN_GROUP_EXCHANGE_SHA256 | SSHCipherAlgorithm.DIFFIE_HELLMAN_GROUP_SHA512 | SSHCipherAlgorithm.ECDH_SHA2_NISTP256 | SSHCipherAlgorithm.ECDH_SHA2_NISTP384 | SSHCipherAlgorithm.ECDH_SHA2_NISTP521;
		this.Connection.PreferredHostKeyAlgorithms = SSHPublicKeyAlgorithm.AUTOMATIC;
		this.Connection.PreferredKeyExchangeMethods = SSHKeyExchangeMethod.AUTOMATIC;
		this.Connection.PreferredMACAlgorithms = SSHMACAlgorithm.HMAC_SHA1_96;
		this.Connection.PreferredCompressionAlgorithms = SSHCompressionAlgorithm.ZLIB;

		this.Connection.ParallelTransferMode = true;

		this._defaultOwner = int.Parse(this.Connection.DefaultPermissions[1].ToString());
		this._defaultGroup = int.Parse(this.Connection.DefaultPermissions[2].ToString());
		this._defaultOther = int.Parse(this.Connection.DefaultPermissions[3].ToString());
	}

	public override FtpConnectionType Type => FtpConnectionType.Sftp;
	public override bool IsExplicit => false;
	public override bool IsWindows => false;
	public override bool CanChMod => true;

	public override string DefaultDirectoryPermissions
	{
		get
		{
			if (this._defaultDirectoryPermissions == null)
			{
				return $"{this._defaultOwner}{this._defaultGroup}{this._defaultOther}";
			}

			int userBit = int.Parse(this._defaultDirectoryPermissions[1].ToString());
			int groupBit = int.Parse(this._defaultDirectoryPermissions[2].ToString());
			int otherBit = int.Parse(this._defaultDirectoryPermissions[3].ToString());

			int newUserBit = this._defaultOwner - userBit;
			int newGroupBit = this._defaultGroup - groupBit;
			int newOtherBit = this._defaultOther - otherBit;

			return $"{newUserBit}{newGroupBit}{newOtherBit}";
		}
		set
		{
			if (!int.TryParse(value[0].ToString(), out int permOwner))
			{
				throw new ArgumentException("The permission string passed in did not parse to a valid owner permission.", nameof(value));
			}

			if (!int.TryParse(value[1].ToString(), out int permGroup))
			{
				throw new ArgumentException("The permission string passed in did not parse to a valid group permission.", nameof(value));
			}

			if (!int.TryParse(value[2].ToString(), out int permOther))
			{
				throw new ArgumentException("The permission string passed in did not parse to a valid other permission.", nameof(value));
			}

			int changeOwner = this._defaultOwner & ~permOwner;
			int changeGroup = this._defaultGroup & ~permGroup;
			int changeOther = this._defaultOther & ~permOther;

			this._defaultDirectoryPermissions = $"0{changeOwner}{changeGroup}{changeOther}";
		}
	}

	public override string DefaultFilePermissions
	{
		get
		{
			if (this._defaultFilePermissions == null)
			{
				return $"{this._defaultOwner}{this._defaultGroup}{this._defaultOther}";
			}

			int userBit = int.Parse(this._defaultFilePermissions[1].ToString());
			int groupBit = int.Parse(this._defaultFilePermissions[2].ToString());
			int otherBit = int.Parse(this._defaultFilePermissions[3].ToString());

			int newUserBit = this._defaultOwner - userBit;
			int newGroupBit = this._defaultGroup - groupBit;
			int newOtherBit = this._defaultOther - otherBit;

			return $"{newUserBit}{newGroupBit}{newOtherBit}";
		}
		set
		{
			if (!int.TryParse(value[0].ToString(), out int permOwner))
			{
				throw new ArgumentException("The permission string passed in did not parse to a valid owner permission.", nameof(value));
			}

			if (!int.TryParse(value[1].ToString(), out int permGroup))
			{
				throw new ArgumentException("The permission string passed in did not parse to a valid group permission.", nameof(value));
			}

			if (!int.TryParse(value[2].ToString(), out int permOther))
			{
				throw new ArgumentException("The permission string passed in did not parse to a valid other permission.", nameof(value));
			}

			int changeOwner = this._defaultOwner & ~permOwner;
			int changeGroup = this._defaultGroup & ~permGroup;
			int changeOther = this._defaultOther & ~permOther;

			this._defaultFilePermissions = $"0{changeOwner}{changeGroup}{changeOther}";
		}
	}

	public override async Task ChangeModeAsync(string permissions, string remoteFilePath)
	{
		var mode = EnterpriseDT.Net.Ftp.FTPFile.ConvertUnixPermissions(permissions);
		_ = await this.Connection.SiteAsync($"CHMOD {mode} {remoteFilePath}").ConfigureAwait(false);
	}

	/// <summary>
	/// Creates a directory with the provided name in the current directory on the server.
	/// </summary>
	/// <param name="remoteDirectoryPath">
	/// The name of the directory to be created.
	/// </param>
	public override Task CreateDirectoryAsync(string remoteDirectoryPath)
	{
		this.Connection.UMask = this._defaultDirectoryPermissions;
		return base.CreateDirectoryAsync(remoteDirectoryPath);
	}

	public override async Task<IEnumerable<FTPFile>> ListDirectoryInfoAsync(string path = "")
	{
		var ftpFiles = await base.ListDirectoryInfoAsync(path).ConfigureAwait(false);

		foreach (var ftpFile in ftpFiles)
		{
			ftpFile.Path = ftpFile.Path.Replace("//", "/");
		}

		return ftpFiles;
	}

	/// <summary>
	/// Uploads a collection of bytes to a file on the remote server.
	/// </summary>
	/// <param name="bytes">
	/// The collection of bytes to be uploaded.
	/// </param>
	/// <param name="remoteFilePath">
	/// The server-side path of the file to be written.
	/// </param>
	public override Task UploadByteArrayAsync(byte[] bytes, string remoteFilePath)
	{
		this.Connection.UMask = this._defaultFilePermissions;
		return base.UploadByteArrayAsync(bytes, remoteFilePath);
	}

	/// <summary>
	/// Uploads a local directory to the server.
	/// </summary>
	/// <param name="localDirectory">
	/// The local directory to be uploaded.
	/// </param>
	/// <param name="remoteDirectory">
	/// The name of the directory which will be created on the server. Can be the same as the local name.
	/// </param>
	public override Task UploadDirectoryAsync(string localDirectory, string remoteDirectory)
	{
		this.Connection.UMask = this._defaultFilePermissions;
		return base.UploadDirectoryAsync(localDirectory, remoteDirectory);
	}

	/// <summary>
	/// Uploads a file to the server.
	/// </summary>
	/// <param name="localFilePath">
	/// The local path of the file to be uploaded.
	/// </param>
	/// <param name="remoteFilePath">
	/// The name the file will take on the server.  Can be the same as the local file name.
	/// </param>
	public override Task UploadFileAsync(string localFilePath, string remoteFilePath)
	{
		this.Connection.UMask = this._defaultFilePermissions;
		return base.UploadFileAsync(localFilePath, remoteFilePath);
	}

	/// <summary>
	/// Uploads a stream (from a local file) to the server.
	/// </summary>
	/// <param name="localFileStream">
	/// The stream (from a local file) to be uploaded.
	/// </param>
	/// <param name="remoteFilePath">
	/// The name the stream will take on the server.  Can be the same as the local file name.
	/// </param>
	public override Task UploadStreamAsync(Stream localFileStream, string remoteFilePath)
	{
		this.Connection.UMask = this._defaultFilePermissions;
		return base.UploadStreamAsync(localFileStream, remoteFilePath);
	}
}
