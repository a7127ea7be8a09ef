/*
 * Builds an IFtpConnection for a chosen protocol from credentials and a server address. Port, port
 * range, passive and explicit mode, timeout (default 120 * 1000 = 120000), logger and proxy are
 * optional.
 */
using System.Net;
using Microsoft.Extensions.Logging;

namespace BRASATEC.Shared.Ftp.Abstractions
{
    public interface IFtpConnectionFactory
    {
        IFtpConnection Create(
            FtpConnectionType ftpConnectionType,
            string username,
            string password,
            string serverAddress,
            string port = null,
            string lowerPort = null,
            string higherPort = null,
            bool isPassive = true,
            bool isExplicit = false,
            int timeout = 120 * 1000,
            ILogger logger = null,
            IWebProxy webProxy = null);
    }
}
