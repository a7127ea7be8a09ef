/*
 * Configures the FTPS variant of the shared connection base. The first constructor picks explicit
 * or implicit TLS and passive or active mode. It then sets server validation, cipher suites,
 * minimum TLS version and session resumption on the underlying EnterpriseDT connection. The second
 * constructor chains to the first, so all of those settings are in place before it adds the active
 * port range.
 */
using BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Abstractions;

using System;

namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Core;

internal class FtpsConnection : BasicFtpConnection
{
	public FtpsConnection(string username, string password, string serverAddress, int port, bool isPassive, bool isExplicit, int timeout, string loggingDirectory, string logPrefix) :
		base(username, password, serverAddress, port, timeout, loggingDirectory, logPrefix)
	{
		this.Connection.Protocol = isExplicit ? EnterpriseDT.Net.Ftp.FileTransferProtocol.FTPSExplicit : EnterpriseDT.Net.Ftp.FileTransferProtocol.FTPSImplicit;
		this.Connection.ConnectMode = isPassive ? EnterpriseDT.Net.Ftp.FTPConnectMode.PASV : EnterpriseDT.Net.Ftp.FTPConnectMode.ACTIVE;

		this.Connection.ServerValidation = EnterpriseDT.Net.Ftp.SecureFTPServerValidationType.Automatic;
		this.Connection.AutoSecure = true;
		this.Connection.CipherSuites = EnterpriseDT.Net.Ftp.Ssl.SSLFTPCipherSuite.SSL_CIPHER_FULL | EnterpriseDT.Net.Ftp.Ssl.SSLFTPCipherSuite.TLS_EDHE_WITH_AES_256_GCM_SHA384 | EnterpriseDT.Net.Ftp.Ssl.SSLFTPCipherSuite.TLS_DHE_WITH_AES_256_CBC_SHA;
		this.Connection.MinSSLVersion = EnterpriseDT.Net.Ftp.Ssl.SSLFTPSSLVersion.TLSv1;
		this.Connection.UseSessionResumption = true;
	}

	public FtpsConnection(string username, string password, string serverAddress, int port, int lowerPort, int higherPort, bool isPassive, bool isExplicit, int timeout, string loggingDirectory, string logPrefix) :
		this(username, password, serverAddress, port, isPassive, isExplicit, timeout, loggingDirectory, logPrefix)
	{
		// The range is applied whatever isPassive is, so it is stored even for a passive
		// connection.
		this.Connection.ActivePortRange.LowPort = lowerPort;
		this.Connection.ActivePortRange.HighPort = higherPort;
	}

	public override FtpConnectionType Type => FtpConnectionType.Ftps;

	/// <summary>
	/// This is read back from the protocol chosen in the constructor rather than from a separate
	/// stored flag.
	/// </summary>
	public override bool IsExplicit => this.Connection.Protocol == EnterpriseDT.Net.Ftp.FileTransferProtocol.FTPSExplicit;
}
