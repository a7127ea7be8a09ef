using System;
using System.Net;
using System.Net.Sockets;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Application
{
internal static class NetworkTime
{
	public static bool IsSystemTimeOutOfSync()
	{
		// Returns false when the query fails, so an unreachable server never reports the clock as
		// out of sync; drift must exceed one minute either way.
		return GetNetworkTime(out var networkTime) && Math.Abs((DateTime.UtcNow - networkTime).TotalMinutes) > 1.0;
	}

	private static bool GetNetworkTime(out DateTime networkDateTime)
	{
		networkDateTime = default;
		try
		{
			var ntpData = new byte[48];
			ntpData[0] = 0x1B; //Set the first byte's bits to 00,011,011 for li = 0, vn = 3, and mode = 3

			var ipEndPoint = new IPEndPoint(Dns.GetHostEntry("time.windows.com").AddressList[0], 123);
			using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
			{
				//Connect to the server (time.windows.com) and transceive
				socket.Connect(ipEndPoint); //Connect
				// Without a timeout, Receive blocks indefinitely if no reply arrives; a timeout
				// throws and ends in the catch below.
				socket.ReceiveTimeout = 3000;
				socket.Send(ntpData); //Send the data
				socket.Receive(ntpData); //Receive the response
				socket.Close();
			}

			//Offset to get to the "Transmit Timestamp" field (time at which the reply 
			//departed the server for the client, in 64-bit timestamp format."
			const byte serverReplyTime = 40;
			//Defined as unsigned int 32-bit integer
			ulong intPart = BitConverter.ToUInt32(ntpData, serverReplyTime);
			//Defined as unsigned int 32-bit integer in order as such
			ulong fractPart = BitConverter.ToUInt32(ntpData, serverReplyTime + 4);

			//Grab the seconds and milliseconds
			intPart = SwapEndianness(intPart);
			fractPart = SwapEndianness(fractPart);
			// NTP fraction is in units of 1/2^32 s, so 0x80000000 gives 500 ms; multiply before
			// dividing to keep precision.
			var milliseconds = intPart * 1000ul + fractPart * 1000ul / 0x100000000ul;
			// NTP seconds count from 1900-01-01 UTC, not the Unix epoch.
			networkDateTime = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds((long)milliseconds);
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// NTP fields are big-endian while BitConverter reads little-endian on x86; only the low 32
	/// bits are kept.
	/// </summary>
	private static uint SwapEndianness(ulong x)
	{
		return (uint)(((x & 0x000000ff) << 24) +
					((x & 0x0000ff00) << 8) +
					((x & 0x00ff0000) >> 8) +
					((x & 0xff000000) >> 24));
	}
}
}
