namespace BRASATEC.Desktop.Wpf.Lighthouse.Application
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Net;
    using System.Net.Sockets;

    /// <summary>
    /// Contains methods for retrieving network time or checking time out of sync.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal static class NetworkTime
    {
        /// <summary>
        /// Determines whether the system time differs by more than one minute from the network time.
        /// Returns false if the network time could not be retrieved.
        /// </summary>
        public static bool IsSystemTimeOutOfSync()
        {
            var success = GetNetworkTime(out var ntpDateTime);
            // Drift in either direction counts; a failed lookup reports in sync so an unreachable
            // server never raises a warning.
            return success && (Math.Abs((DateTime.UtcNow - ntpDateTime).TotalMinutes) > 1.0);
        }

        /// <summary>
        /// Attempts to fetch the date/time from a network time server.
        /// Returns false and leaves the default value if unable to retrieve such a value.
        /// </summary>
        private static bool GetNetworkTime(out DateTime networkDateTime)
        {
            networkDateTime = default;

            try
            {
                var ntpData = new byte[48];
                // The first byte sets the request header; the other 47 bytes stay zero and the
                // same buffer receives the 48-byte reply.
                ntpData[0] = 0x1B; // Leap indicator 0, version 3, client mode
                var addresses = Dns.GetHostEntry("time.windows.com").AddressList;

                // Port 123 is the NTP port; only the first resolved address is tried, and an empty
                // list throws into the catch below.
                var ipEndPoint = new IPEndPoint(addresses[0], 123);

                using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                {
                    socket.Connect(ipEndPoint);
                    // Without a receive timeout the blocking Receive could wait forever on a lost
                    // UDP reply; after three seconds it throws and the method returns false.
                    socket.ReceiveTimeout = 3000;
                    socket.Send(ntpData);
                    socket.Receive(ntpData);
                    socket.Close();
                }

                // Data bytes 40-43 represent the timestamp seconds
                var intPart = BitConverter.ToUInt32(ntpData, 40);
                // Data bytes 44-47 represent the fraction seconds
                var fracPart = BitConverter.ToUInt32(ntpData, 44);

                // Convert to little endian
                ulong intPartSeconds = SwapEndianness(intPart);
                ulong fracPartSeconds = SwapEndianness(fracPart);

                // Despite the name this is milliseconds: whole seconds times 1000 plus the 32-bit
                // fraction scaled to milliseconds, e.g. fraction 0x80000000 adds 500.
                var seconds = intPartSeconds * 1000 + (fracPartSeconds * 1000) / 0x100000000L;

                // NTP counts from 1900-01-01 UTC, so the milliseconds are added to that epoch.
                networkDateTime = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds((long) seconds);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Swaps the endianness.
        /// </summary>
        private static uint SwapEndianness(ulong x)
        {
            // The reply is big-endian; this reverses the four low bytes, e.g. 0x11223344 becomes
            // 0x44332211.
            return (uint) (((x & 0x000000ff) << 24) + ((x & 0x0000ff00) << 8) + ((x & 0x00ff0000) >> 8) + ((x & 0xff000000) >> 24));
        }
    }
}
