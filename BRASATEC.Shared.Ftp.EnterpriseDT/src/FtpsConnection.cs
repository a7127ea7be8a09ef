/*
 * Runs FTP over TLS on top of the shared connection base. The constructor sets explicit or
 * implicit TLS, passive or active mode, automatic server validation, automatic securing, all
 * client cipher suites, TLS 1.0 as the lowest version, and session resumption. The second
 * constructor adds an active-mode port range on top of that setup. ConnectAsync does nothing when
 * already connected. Otherwise it connects through the base and then detects server capabilities.
 */
using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Net.Ftp.Ssl;
using Microsoft.Extensions.Logging;
using System.Net;
using System.Threading.Tasks;
using BRASATEC.Shared.Ftp.Abstractions;

namespace BRASATEC.Shared.Ftp.EnterpriseDT
{
  internal class FtpsConnection : FtpConnectionBase
  {
    public FtpsConnection(string username, string password, string serverAddress, int port, bool isPassive, bool isExplicit,
      int timeout, ILogger logger, IWebProxy webProxy) : base(username, password, serverAddress, port, timeout, logger, webProxy)
    {
      Connection.Protocol = isExplicit ? FileTransferProtocol.FTPSExplicit : FileTransferProtocol.FTPSImplicit;
      Connection.ConnectMode = isPassive ? FTPConnectMode.PASV : FTPConnectMode.ACTIVE;
      Connection.ServerValidation = SecureFTPServerValidationType.Automatic;
      Connection.AutoSecure = true;
      Connection.CipherSuites = SSLFTPCipherSuite.AllClients;
      Connection.MinSSLVersion = SSLFTPSSLVersion.TLSv1;
      Connection.UseSessionResumption = true;
    }

    public FtpsConnection(string username, string password, string serverAddress, int port, int lowerPort, int higherPort,
      bool isPassive, bool isExplicit, int timeout, ILogger logger, IWebProxy webProxy)
      : this(username, password, serverAddress, port, isPassive, isExplicit, 
        timeout, logger, webProxy)
    {
      // The range is copied as given, and this class does not check the order of the two ends.
      Connection.ActivePortRange.LowPort = lowerPort;
      Connection.ActivePortRange.HighPort = higherPort;
    }

    public override FtpConnectionType Type => FtpConnectionType.Ftps;

    public override async Task ConnectAsync()
    {
      if (!Connection.IsConnected)
      {
        await base.ConnectAsync().ConfigureAwait(false);
        // Capability detection runs only after the base connect has completed, and it is skipped
        // on calls made while already connected.
        await DetectServerCapabilitiesAsync().ConfigureAwait(false);
      }
    }
  }
}
