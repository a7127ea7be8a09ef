using System;
using System.Net;
using System.Net.Sockets;

namespace LighthouseStudio.Core.Classes.NetworkTime
{
    public static class NetworkTime
    {
        public static bool IsSystemTimeOutOfSync()
        {
            if (GetNetworkTime(out var networkDateTime))
            {
                // Only an offset of more than one whole minute, in either direction, counts as out
                // of sync. For example, a clock that is 59 seconds fast gives 0.98 minutes and is
                // reported as in sync.
                return Math.Abs((DateTime.UtcNow - networkDateTime).TotalMinutes) > 1.0;
            }
            // If the network time cannot be obtained, this reports in sync rather than raising an
            // error, so the caller never sees a failure.
            return false;
        }

        private static bool GetNetworkTime(out DateTime networkDateTime)
        {
            // The out parameter must be assigned on every path, including the catch path.
            networkDateTime = default(DateTime);
            try
            {
                // NTP message size - 16 bytes of the digest (RFC 2030)
                var ntpData = new byte[48];

                //Setting the Leap Indicator, Version Number and Mode values
                ntpData[0] = 0x1B; //LI = 0 (no warning), VN = 3 (IPv4 only), Mode = 3 (Client Mode)

                // Only the first resolved address is tried. The socket is IPv4-only, so an IPv6
                // first address makes Connect throw, and the method returns false.
                var addresses = Dns.GetHostEntry("time.windows.com").AddressList;

                //The UDP port number assigned to NTP is 123
                var ipEndPoint = new IPEndPoint(addresses[0], 123);
                //NTP uses UDP

                using (var socket =
                    new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                {

                    // Connect on a UDP socket only fixes the remote endpoint so that Send and
                    // Receive need no address. No packet is exchanged until Send.
                    socket.Connect(ipEndPoint);

                    //Stops code hang if NTP is blocked
                    socket.ReceiveTimeout = 3000;

                    socket.Send(ntpData);
                    socket.Receive(ntpData);
                    socket.Close();
                }

                //Offset to get to the "Transmit Timestamp" field (time at which the reply 
                //departed the server for the client, in 64-bit timestamp format."
                const byte serverReplyTime = 40;

                //Get the seconds part
                ulong intPart = BitConverter.ToUInt32(ntpData, serverReplyTime);

                //Get the seconds fraction
                ulong fractPart = BitConverter.ToUInt32(ntpData, serverReplyTime + 4);

                //Convert From big-endian to little-endian
                intPart = SwapEndianness(intPart);
                fractPart = SwapEndianness(fractPart);

                // The seconds count is scaled to milliseconds, and the 32-bit fraction is mapped
                // onto 0..999 by multiplying before dividing by 2^32. For example, a fraction of
                // 0x80000000 gives 0x80000000 * 1000 / 0x100000000 = 500 ms. Doing the division
                // first would truncate every fraction to 0.
                var milliseconds = intPart * 1000 + fractPart * 1000 / 0x100000000L;

                //**UTC** time
                networkDateTime = (new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddMilliseconds((long)milliseconds);

                return true;
            }
            catch (Exception)
            {
                // Any failure (DNS lookup, empty address list, send, or the 3-second receive
                // timeout) yields false, and networkDateTime keeps its default value.
                return false;
            }
        }

        /// <summary>
        /// Reverses the four bytes of the low 32 bits, so 0x11223344 becomes 0x44332211. The NTP
        /// fields are big-endian, while BitConverter reads them in the machine's little-endian
        /// order. Any bits above 32 are masked away.
        /// </summary>
        private static uint SwapEndianness(ulong x)
        {
            return (uint) (((x & 0x000000ff) << 24) +
                           ((x & 0x0000ff00) << 8) +
                           ((x & 0x00ff0000) >> 8) +
                           ((x & 0xff000000) >> 24));
        }
    }
}
