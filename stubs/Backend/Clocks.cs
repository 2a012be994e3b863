// Stand-in for the time servers (Time:DaytimeServer, the daytime service on TCP port 13 that functions_Datetime 8 reads, and
// Time:NtpServer, the SNTP server on UDP port 123 that NtpConnection.GetUtc asks): both answer with this machine's clock.
// They listen on 127.0.0.1 beside the web API; a port that can't be bound is logged and left out.
using System.Net;
using System.Net.Sockets;

class Clocks(ILogger<Clocks> log) : BackgroundService
{
    protected override Task ExecuteAsync(CancellationToken stop) => Task.WhenAll(Daytime(stop), Sntp(stop));

    /// <summary>RFC 867 in the NIST form: "\nMJD YY-MM-DD HH:MM:SS TT L H msADV UTC(NIST) * \n", then the connection closes.</summary>
    async Task Daytime(CancellationToken stop)
    {
        var listener = new TcpListener(IPAddress.Loopback, 13);
        try { listener.Start(); }
        catch (SocketException e) { log.LogWarning("The daytime clock is not started: TCP 13: {Error}", e.Message); return; }
        using var _ = stop.Register(listener.Stop);
        while (!stop.IsCancellationRequested)
        {
            try
            {
                using var client = await listener.AcceptTcpClientAsync(stop);
                var now = DateTime.UtcNow;
                int mjd = (now.Date - new DateTime(1858, 11, 17)).Days;
                await client.GetStream().WriteAsync(System.Text.Encoding.ASCII.GetBytes($"\n{mjd} {now:yy-MM-dd HH:mm:ss} 00 0 0   0.0 UTC(NIST) * \n"), stop);
            }
            catch (OperationCanceledException) { }
            catch (Exception e) when (e is SocketException or IOException) { log.LogWarning("Daytime: {Error}", e.Message); }
        }
    }

    /// <summary>RFC 4330: a server reply (mode 4, stratum 1) to each client request, stamped with this machine's clock.</summary>
    async Task Sntp(CancellationToken stop)
    {
        UdpClient udp;
        try { udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 123)); }
        catch (SocketException e) { log.LogWarning("The SNTP clock is not started: UDP 123: {Error}", e.Message); return; }
        using (udp)
            while (!stop.IsCancellationRequested)
            {
                try
                {
                    var request = await udp.ReceiveAsync(stop);
                    if (request.Buffer.Length < 48 || (request.Buffer[0] & 0x07) != 3)
                        continue;
                    var received = Stamp(DateTime.UtcNow);
                    var reply = new byte[48];
                    reply[0] = (byte)(request.Buffer[0] & 0x38 | 4); // leap indicator 0, the client's version, mode 4 (server)
                    reply[1] = 1; // stratum 1: a reference clock, here this machine's
                    reply[2] = request.Buffer[2];
                    reply[3] = 0xEC; // precision about 2^-20 s
                    "LOCL"u8.CopyTo(reply.AsSpan(12));
                    received.CopyTo(reply, 16); // reference time
                    Array.Copy(request.Buffer, 40, reply, 24, 8); // originate: the client's transmit time
                    received.CopyTo(reply, 32);
                    Stamp(DateTime.UtcNow).CopyTo(reply, 40);
                    await udp.SendAsync(reply, request.RemoteEndPoint, stop);
                }
                catch (OperationCanceledException) { }
                catch (SocketException e) { log.LogWarning("SNTP: {Error}", e.Message); }
            }
    }

    /// <summary>An NTP timestamp: seconds since 1900 (mod 2^32, so era 1 after 2036) and the fraction, big-endian.</summary>
    static byte[] Stamp(DateTime utc)
    {
        var since = utc - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        ulong value = ((ulong)since.Ticks / TimeSpan.TicksPerSecond << 32) + ((ulong)(since.Ticks % TimeSpan.TicksPerSecond) << 32) / TimeSpan.TicksPerSecond;
        var bytes = BitConverter.GetBytes(value);
        Array.Reverse(bytes);
        return bytes;
    }
}
