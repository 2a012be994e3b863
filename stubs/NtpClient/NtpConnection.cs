// Stand-in for the NtpClient library: NtpConnection.GetUtc, which Folio.Win and Core call.
// A real SNTP query (RFC 4330, UDP port 123) to the server its creator names; the stub names no server of its own.
using System.Net;
using System.Net.Sockets;

namespace NtpClient
{
    public class NtpConnection
    {
        private readonly string server;

        /// <param name="server">Host name or address of the time server (from the caller's settings).</param>
        public NtpConnection(string server)
        {
            this.server = server;
        }

        /// <summary>Asks the server for the time; throws when no valid answer comes within 5 seconds.</summary>
        public DateTime GetUtc()
        {
            var request = new byte[48];
            request[0] = 0x1B; // leap indicator 0, version 3, mode 3 (client)
            using (var udp = new UdpClient())
            {
                udp.Client.SendTimeout = 5000;
                udp.Client.ReceiveTimeout = 5000;
                udp.Connect(server, 123);
                udp.Send(request, request.Length);
                IPEndPoint from = null;
                byte[] reply = udp.Receive(ref from);
                if (reply.Length < 48 || (reply[0] & 0x07) != 4)
                    throw new InvalidDataException("Not an SNTP server reply from " + server);

                // Transmit timestamp: seconds and fraction since the era start, big-endian.
                ulong seconds = ReadUInt32(reply, 40);
                ulong fraction = ReadUInt32(reply, 44);
                if (seconds == 0)
                    throw new InvalidDataException("The SNTP reply from " + server + " carries no time");
                // Seconds with the top bit clear fall in era 1, which starts on 2036-02-07.
                DateTime eraStart = (seconds & 0x80000000) != 0
                    ? new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)
                    : new DateTime(2036, 2, 7, 6, 28, 16, DateTimeKind.Utc);
                return eraStart.AddSeconds(seconds).AddTicks((long)((fraction * (ulong)TimeSpan.TicksPerSecond) >> 32));
            }
        }

        private static uint ReadUInt32(byte[] b, int i) =>
            (uint)(b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]);
    }
}
