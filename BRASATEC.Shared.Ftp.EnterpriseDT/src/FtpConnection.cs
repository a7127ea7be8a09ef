/*
 * Plain FTP connection built on the shared base. The constructor switches the library protocol to
 * unencrypted FTP and picks passive or active data mode, and an overload also bounds the local
 * port range. Connecting additionally probes the server's capabilities.
 */
using System.Net;
using System.Threading.Tasks;
using BRASATEC.Shared.Ftp.Abstractions;
using Microsoft.Extensions.Logging;

namespace BRASATEC.Shared.Ftp.EnterpriseDT;

internal class FtpConnection : FtpConnectionBase
{
    public FtpConnection(string username, string password, string serverAddress, int port, bool isPassive, int timeout, ILogger logger, IWebProxy webProxy)
        : base(username, password, serverAddress, port, timeout, logger, webProxy)
    {
        Connection.Protocol = global::EnterpriseDT.Net.Ftp.FileTransferProtocol.FTP;
        // When isPassive is true, PASV is used and the client opens data connections. Otherwise
        // ACTIVE is used and the server connects back to the client.
        Connection.ConnectMode = isPassive ? global::EnterpriseDT.Net.Ftp.FTPConnectMode.PASV : global::EnterpriseDT.Net.Ftp.FTPConnectMode.ACTIVE;
    }

    public FtpConnection(string username, string password, string serverAddress, int port, int lowerPort, int higherPort, bool isPassive, int timeout, ILogger logger, IWebProxy webProxy)
        : this(username, password, serverAddress, port, isPassive, timeout, logger, webProxy)
    {
        // The range bounds active-mode data ports; the chained constructor has already chosen the
        // mode.
        Connection.ActivePortRange.LowPort = lowerPort;
        Connection.ActivePortRange.HighPort = higherPort;
    }
    public override FtpConnectionType Type => FtpConnectionType.Ftp;

    public override async Task ConnectAsync()
    {
        if (!Connection.IsConnected)
        {
            await base.ConnectAsync().ConfigureAwait(false);
            // Runs only on the first connect, after login, so the server's system type and
            // features can be read.
            await DetectServerCapabilitiesAsync().ConfigureAwait(false);
        }
    }
}
