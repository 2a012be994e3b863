/*
 * Opens a TCP connection to the configured server, sends one identifying message, then keeps
 * reading and logging the server's replies asynchronously. establishSocketConnection sets the
 * port, creates the shared socket and calls loopConnect, which starts connect attempts; the send
 * follows. When a connect completes, endConnectCallback starts the receive chain, and
 * receiveCallback re-arms itself after each read. All of this state is static, so the socket,
 * port, buffer and retry counter are shared by every caller and every callback.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace Core
{
    internal class FirstSocketConnetion : BaseCore
    {
        /// <summary>
        /// Read once, when the type is first used; IPAddress.Parse in loopConnect needs it to be a
        /// literal IP address, not a host name.
        /// </summary>
        private static readonly string SERVER_IP = Program.AppSettings["Socket:ServerIP"];
        /// <summary>
        /// Starts at 2201 and is replaced by each establishSocketConnection call.
        /// </summary>
        public static int PORT_NO = 2201;
        public static Socket clientSocket;
        private const int BUFFER_SIZE = 4096;
        /// <summary>
        /// One buffer reused by every receive, which is why receiveCallback copies out each read
        /// before starting the next.
        /// </summary>
        private static byte[] buffer = new byte[BUFFER_SIZE];
        /// <summary>
        /// Counts consecutive zero-byte reads and is reset to 0 by any read that returns data.
        /// </summary>
        static int receiveAttempt = 0;
        private const int MAX_RECEIVE_ATTEMPT = 10;

        /// <summary>
        /// Returns the physical address of the first interface whose status is Up, in enumeration
        /// order, or an empty string if none is up; the break means at most one address is
        /// appended.
        /// </summary>
        public static string GetMacAddress()
        {
            String macAddresses = string.Empty;
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus == OperationalStatus.Up)
                {
                    macAddresses += nic.GetPhysicalAddress().ToString();
                    break;
                }
            }
            return macAddresses;
        }

        /// <summary>
        /// The message is ID, spec id and MAC joined by '$' in ASCII, so ID 7, spec 2 and MAC "M"
        /// send "7$2$M".
        /// </summary>
        public static void establishSocketConnection(int ID, String macAddress, int curMacSpecID, int curPort)
        {
            PORT_NO = curPort;
            clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            loopConnect(3, 3);
            clientSocket.Send(Encoding.ASCII.GetBytes(ID + "$" + curMacSpecID + "$" + macAddress));
        }

        static void loopConnect(int noOfRetry, int attemptPeriodInSeconds)
        {
            int attempts = 0;
            // Stops once connected or after noOfRetry attempts. Each attempt waits up to
            // attemptPeriodInSeconds for the connect, then sleeps that long again, so
            // loopConnect(3, 3) takes at least 6 seconds per attempt and up to about 18 seconds
            // when every attempt fails.
            while (!clientSocket.Connected && attempts < noOfRetry)
            {
                try
                {
                    ++attempts;
                    IAsyncResult result = clientSocket.BeginConnect(IPAddress.Parse(SERVER_IP), PORT_NO, new AsyncCallback(endConnectCallback), null);
                    result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(attemptPeriodInSeconds));
                    System.Threading.Thread.Sleep(attemptPeriodInSeconds * 1000);
                }
                catch (Exception e)
                {
                    // A failed attempt is only logged, and the loop moves on to the next attempt.
                    Console.WriteLine("Error: " + e.ToString());
                }
            }
            // A failure is only logged; the caller gets no result and still proceeds to its send.
            if (!clientSocket.Connected)
            {
                Console.WriteLine("Connection attempt is unsuccessful!");
                return;
            }
        }

        /// <summary>
        /// Runs when a BeginConnect finishes. EndConnect throws if the connect failed, and that is
        /// logged. On success it starts the first receive, passing the socket as state.
        /// </summary>
        private static void endConnectCallback(IAsyncResult ar)
        {
            try
            {
                clientSocket.EndConnect(ar);
                if (clientSocket.Connected)
                {
                    clientSocket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, new AsyncCallback(receiveCallback), clientSocket);
                }
                else
                {
                    Console.WriteLine("End of connection attempt, fail to connect...");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("End-connection attempt is unsuccessful! " + e.ToString());
            }
        }

        #region For both main threads and child threads

        /// <summary>
        /// Only passes the form to BaseCore; the class keeps no per-instance state.
        /// </summary>
        public FirstSocketConnetion(CoreForm aCoreForm) : base(aCoreForm)
        {
        }

        #endregion For both main threads and child threads        

        /// <summary>
        /// Each read with data logs the bytes as UTF-8 and re-arms the receive. Zero-byte reads
        /// re-arm up to MAX_RECEIVE_ATTEMPT times; the next one closes the socket and resets the
        /// count. Any exception ends the chain without re-arming.
        /// </summary>
        private static void receiveCallback(IAsyncResult result)
        {
            Socket socket = null;
            try
            {
                socket = (Socket)result.AsyncState;
                if (socket.Connected)
                {
                    int received = socket.EndReceive(result);
                    if (received > 0)
                    {
                        receiveAttempt = 0;
                        byte[] data = new byte[received];
                        // Copies exactly the received bytes before the shared buffer is handed to
                        // the next BeginReceive.
                        Buffer.BlockCopy(buffer, 0, data, 0, data.Length);
                        Console.WriteLine("Server: " + Encoding.UTF8.GetString(data));
                        socket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, new AsyncCallback(receiveCallback), socket);
                    }
                    else
                    {
                        if (receiveAttempt < MAX_RECEIVE_ATTEMPT)
                        {
                            ++receiveAttempt;
                            socket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, new AsyncCallback(receiveCallback), socket);
                        }
                        else
                        {
                            Console.WriteLine("receiveCallback is failed!");
                            receiveAttempt = 0;
                            clientSocket.Close();
                        }
                    }
                }
            }
            catch
            {
                Console.WriteLine("You are offlined, Please restart the app.");
            }
        }
    }
}
