/*
 * Builds an IFtpConnection for FTP, FTPS or SFTP from settings given as strings. Create parses the
 * port strings into nullable ints and passes them to one builder per protocol. Each builder traces
 * the address and the requested port, fills in a default port when none was given, and returns a
 * connection object. The FTP and FTPS builders also require the lower and higher ports to be given
 * together, and pick the constructor overload that sets a port range only when both are present.
 * SFTP uses neither the port range nor the passive and explicit flags.
 */
using System;
using System.Net;
using Microsoft.Extensions.Logging;
using BRASATEC.Shared.Ftp.Abstractions;

namespace BRASATEC.Shared.Ftp.EnterpriseDT
{
  public class FtpConnectionFactory : IFtpConnectionFactory
  {
    public IFtpConnection Create(FtpConnectionType ftpConnectionType, string username, string password, 
      string serverAddress, string port = null, string lowerPort = null, string higherPort = null,
      bool isPassive = true, bool isExplicit = false, int timeout = 120000, ILogger logger = null, IWebProxy webProxy = null)
    {
      // Null, blank or non-numeric text gives null, so the builder falls back to its default port.
      // For example, "2121" gives 2121, and "abc" is treated like a missing port.
      int? ToPort(string e) =>
        !string.IsNullOrWhiteSpace(e) && int.TryParse(e, out var p)
          ? p
          : (int?) null;

      // An enum value without a matching arm throws ArgumentException.
      return ftpConnectionType switch
      {
        FtpConnectionType.Ftp => CreateFtp(username, password, serverAddress, ToPort(port), ToPort(lowerPort), ToPort(higherPort), isPassive, timeout, logger, webProxy),
        FtpConnectionType.Ftps => CreateFtps(username, password, serverAddress, ToPort(port), ToPort(lowerPort), ToPort(higherPort), isPassive, isExplicit, timeout, logger, webProxy),
        FtpConnectionType.Sftp => CreateSftp(username, password, serverAddress, ToPort(port), timeout, logger, webProxy),
        _ => throw new ArgumentException($"Invalid FTP connection type: {ftpConnectionType}.", nameof(ftpConnectionType))
      };
    }

    internal static IFtpConnection CreateFtp(string username, string password, string serverAddress, int? port, int? lowerPort, int? higherPort, bool isPassive, int timeout, ILogger logger, IWebProxy webProxy)
    {
      // This trace runs before the default is applied, so "port=null" means the default port was
      // used.
      System.Diagnostics.Trace.WriteLine("FtpConnectionFactory created an FTP connection [address=" + serverAddress + ", port=" + (port?.ToString() ?? "null") + "]");

      port ??= InternalConstants.DefaultFtpPort;
      // Giving only one end of the range is rejected, whichever end it is.
      if (lowerPort.HasValue && !higherPort.HasValue)
      {
        throw new ArgumentException("A higher port must be provided if a lower port is provided.", nameof(higherPort));
      }
      if (!lowerPort.HasValue && higherPort.HasValue)
      {
        throw new ArgumentException("A lower port must be provided if a higher port is provided.", nameof(lowerPort));
      }

      // The range overload is used only when both ends are present. Otherwise no range is set
      // here.
      if (lowerPort.HasValue && higherPort.HasValue)
      {
        return new FtpConnection(username, password, serverAddress, port.Value, lowerPort.Value, higherPort.Value, isPassive, timeout, logger, webProxy);
      }
      
      return new FtpConnection(username, password, serverAddress, port.Value, isPassive, timeout, logger, webProxy);
    }

    internal static IFtpConnection CreateFtps(string username, string password, string serverAddress, int? port, int? lowerPort,
      int? higherPort, bool isPassive, bool isExplicit, int timeout, ILogger logger, IWebProxy webProxy)
    {
      System.Diagnostics.Trace.WriteLine("FtpConnectionFactory created an FTPS connection [address=" + serverAddress + ", port=" + (port?.ToString() ?? "null") + "]");

      // With no port given, the default depends on the TLS mode: the explicit-mode constant when
      // isExplicit is true, otherwise the implicit-mode constant.
      if (!port.HasValue)
      {
        port = isExplicit ? InternalConstants.DefaultFtpsExplicitPort : InternalConstants.DefaultFtpsImplicitPort;
      }
      if (lowerPort.HasValue && !higherPort.HasValue)
      {
        throw new ArgumentException("A higher port must be provided if a lower port is provided.", nameof(higherPort));
      }
      if (!lowerPort.HasValue && higherPort.HasValue)
      {
        throw new ArgumentException("A lower port must be provided if a higher port is provided.", nameof(lowerPort));
      }

      if (lowerPort.HasValue && higherPort.HasValue)
      {
        return new FtpsConnection(username, password, serverAddress, port.Value, lowerPort.Value, higherPort.Value,
          isPassive, isExplicit, timeout, logger, webProxy);
      }

      return new FtpsConnection(username, password, serverAddress, port.Value, isPassive, isExplicit, timeout, logger, webProxy);
    }

    internal static IFtpConnection CreateSftp(string username, string password, string serverAddress, int? port, int timeout, ILogger logger, IWebProxy webProxy)
    {
      System.Diagnostics.Trace.WriteLine("FtpConnectionFactory created an SFTP connection [address=" + serverAddress + ", port=" + (port?.ToString() ?? "null") + "]");

      // SFTP has a single default port because there is no explicit or implicit mode to choose
      // between.
      port ??= InternalConstants.DefaultSftpPort;

      return new SftpConnection(username, password, serverAddress, port.Value, timeout, logger, webProxy);
    }
  }
}
