/*
 * Builds a connection object for plain FTP, FTPS or SFTP from one set of arguments. Create
 * switches on the connection type and hands off to one private builder per protocol. Each builder
 * writes a trace line, fills in a default port when none is given and, for FTP and FTPS, checks
 * the active port range. It then constructs the matching connection class. SFTP receives only the
 * credentials, address, port, timeout and logging settings; the passive, explicit and port-range
 * arguments are dropped.
 */
using BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Abstractions;

using System;
using System.Diagnostics;

namespace BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Core;

public class FtpConnectionFactory : IFtpConnectionFactory
{
	public IFtpConnection Create(FtpConnectionType ftpConnectionType, string username, string password, string serverAddress, int? port = null, int? lowerPort = null, int? higherPort = null, bool isPassive = true, bool isExplicit = false, int timeout = 120000, string loggingDirectory = null, string logPrefix = null)
	{
		switch (ftpConnectionType)
		{
			case FtpConnectionType.Ftp: return this.CreateFtp(username, password, serverAddress, port, lowerPort, higherPort, isPassive, timeout, loggingDirectory, logPrefix);
			case FtpConnectionType.Ftps: return this.CreateFtps(username, password, serverAddress, port, lowerPort, higherPort, isPassive, isExplicit, timeout, loggingDirectory, logPrefix);
			case FtpConnectionType.Sftp: return this.CreateSftp(username, password, serverAddress, port, timeout, loggingDirectory, logPrefix);
			// Any value outside the three handled cases, such as an integer cast to the enum, ends
			// here with an ArgumentException.
			default: throw new ArgumentException($"Invalid FTP connection type: {ftpConnectionType}.", nameof(FtpConnectionType));
		}
	}

	private IFtpConnection CreateFtp(string username, string password, string serverAddress, int? port, int? lowerPort, int? higherPort, bool isPassive, int timeout, string loggingDirectory, string logPrefix)
	{
		// The trace runs before the port is defaulted and before validation, so a null port is
		// logged as "null" rather than 21, and a call that is rejected below still leaves a trace
		// entry.
		Trace.WriteLine("FtpConnectionFactory created an FTP connection [address=" + serverAddress + ", port=" + (port?.ToString() ?? "null") + "]");

		if (port is null)
		{
			port = InternalConstants.DefaultFtpPort;
		}

		// The range bounds must come as a pair. For example, lowerPort 5000 with a null higherPort
		// throws naming higherPort, while two nulls fall through to the constructor without a
		// range.
		if (lowerPort is not null && higherPort is null)
		{
			throw new ArgumentException("A higher port must be provided if a lower port is provided.", nameof(higherPort));
		}

		if (lowerPort is null && higherPort is not null)
		{
			throw new ArgumentException("A lower port must be provided if a higher port is provided.", nameof(lowerPort));
		}

		if (lowerPort is not null && higherPort is not null)
		{
			// Only when both bounds are present is the overload used that also sets the active
			// port range on the underlying connection.
			return new FtpConnection(username, password, serverAddress, port.Value, lowerPort.Value, higherPort.Value, isPassive, timeout, loggingDirectory, logPrefix);
		}

		return new FtpConnection(username, password, serverAddress, port.Value, isPassive, timeout, loggingDirectory, logPrefix);
	}

	private IFtpConnection CreateFtps(string username, string password, string serverAddress, int? port, int? lowerPort, int? higherPort, bool isPassive, bool isExplicit, int timeout, string loggingDirectory, string logPrefix)
	{
		Trace.WriteLine("FtpConnectionFactory created an FTPS connection [address=" + serverAddress + ", port=" + (port?.ToString() ?? "null") + "]");

		if (port is null)
		{
			// With no port given, explicit FTPS defaults to 21, the same as plain FTP, and
			// implicit FTPS defaults to 990.
			if (isExplicit)
			{
				port = InternalConstants.DefaultFtpsExplicitPort;
			}
			else
			{
				port = InternalConstants.DefaultFtpsImplicitPort;
			}
		}

		if (lowerPort is not null && higherPort is null)
		{
			throw new ArgumentException("A higher port must be provided if a lower port is provided.", nameof(higherPort));
		}

		if (lowerPort is null && higherPort is not null)
		{
			throw new ArgumentException("A lower port must be provided if a higher port is provided.", nameof(lowerPort));
		}

		if (lowerPort is not null && higherPort is not null)
		{
			return new FtpsConnection(username, password, serverAddress, port.Value, lowerPort.Value, higherPort.Value, isPassive, isExplicit, timeout, loggingDirectory, logPrefix);
		}

		return new FtpsConnection(username, password, serverAddress, port.Value, isPassive, isExplicit, timeout, loggingDirectory, logPrefix);
	}

	private IFtpConnection CreateSftp(string username, string password, string serverAddress, int? port, int timeout, string loggingDirectory, string logPrefix)
	{
		Trace.WriteLine("FtpConnectionFactory created an SFTP connection [address=" + serverAddress + ", port=" + (port?.ToString() ?? "null") + "]");

		if (port is null)
		{
			port = InternalConstants.DefaultSftpPort;
		}

		// Unlike the FTP and FTPS builders, this one has no port-range check, so SftpConnection is
		// built from the port and settings alone.
		return new SftpConnection(username, password, serverAddress, port.Value, timeout, loggingDirectory, logPrefix);
	}
}
