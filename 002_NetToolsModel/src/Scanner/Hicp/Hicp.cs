/*
 * Finds modules on the local network by UDP broadcast. The constructor binds one UDP client to
 * port 3250 on each IPv4 address of every interface that is up, is not loopback and supports
 * multicast. Start runs one receive loop per client on the thread pool and sends a first scan;
 * Scan can be called again later. Each reply is decoded by HicpDecoder and raised through
 * DeviceFoundEvent on that background thread, and Dispose closes the clients, which ends the
 * loops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using NLog;

namespace NetTools.Model.Scanner.Hicp
{
    ///  <summary>
    ///  An implementation of the HMS Industrial Network's HICP protocol, supporting the MODULE SCAN command
    ///  This implementation broadcasts MODULE SCAN and listens for the replies
    ///  </summary>
    public class Hicp : IDisposable, IHicp
    {
        private const int UdpPort = 3250;
        /// <summary>
        /// The scan goes to the broadcast address unless the setting NETTOOLS_HICP_ADDRESS names another.
        /// </summary>
        private readonly string _scanAddress = Environment.GetEnvironmentVariable("NETTOOLS_HICP_ADDRESS") ?? "255.255.255.255";
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        private bool _disposed;

        public event EventHandler<HicpDeviceEventArgs> DeviceFoundEvent;

        /// <summary>
        /// Holds one client per address that bound; if no address binds, Start and Scan do nothing.
        /// </summary>
        private readonly List<UdpClient> _udpClients = new List<UdpClient>();
        private readonly byte[] _textScanRequest = Encoding.UTF8.GetBytes("MODULE SCAN");
        /// <summary>
        /// Every scan sends both requests, and this request's length also sets the reply size
        /// filter in Start.
        /// </summary>
        private readonly byte[] _binaryScanRequest = {0xc1, 0xab, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xfc, 0x77, 0x74, 0xa5, 0x27, 0xce, 0x00, 0x00, 0x00, 0x00 };

        public Hicp()
        {
            IEnumerable<NetworkInterface> hicpCapableInterfaces = NetworkInterface
                .GetAllNetworkInterfaces()
                .Where(nic =>
                        nic.OperationalStatus == OperationalStatus.Up
                        && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback
                        && nic.SupportsMulticast
                        && nic.Supports(NetworkInterfaceComponent.IPv4));

            foreach (NetworkInterface nic in hicpCapableInterfaces)
            {
                Log.Info("Hicp found capable interface {desc}", nic.Description);
                IEnumerable<IPAddress> ipAddresses = nic.GetIPProperties().UnicastAddresses
                    .Where(unicastAddress => unicastAddress.Address.AddressFamily == AddressFamily.InterNetwork)
                    .Select(unicastAddress => unicastAddress.Address);
                foreach (IPAddress ipAddress in ipAddresses)
                {
                    Log.Info("Hicp binding to interface {desc} on {ip}", nic.Description, ipAddress);
                    UdpClient udp = new UdpClient();
                    try
                    {
                        udp.Client.Bind(new IPEndPoint(ipAddress, UdpPort));
                        _udpClients.Add(udp);
                        Log.Info("Hicp bound to interface {desc} on {ip}", nic.Description, ipAddress);
                    }
                    catch (Exception e)
                    {
                        // A bind that throws closes that client and skips the address without
                        // failing the constructor.
                        udp.Close();
                        Log.Warn("Hicp binding failed to interface {desc} on {ip} with error {error}", nic.Description, ipAddress, e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Call once after construction: each call starts another receive loop for every client.
        /// </summary>
        public void Start()
        {
            foreach (UdpClient udp in _udpClients)
            {
                var remoteEndpoint = new IPEndPoint(0, 0);
                Task.Run(() =>
                {
                    for (;;)
                    {
                        try
                        {
                            byte[] data = udp.Receive(ref remoteEndpoint);
                            // Only packets longer than the 18-byte binary request are decoded, so
                            // copies of either request, the 11-byte text one included, are
                            // dropped.
                            if (data.Length > _binaryScanRequest.Length)
                            {
                                HicpDevice hicpDevice = HicpDecoder.Decode(data);
                                DeviceFoundEvent?.Invoke(this, new HicpDeviceEventArgs(hicpDevice));
                            } 
                        }
                        catch (ObjectDisposedException)
                        {
                            break;
                        }
                        catch (Exception e)
                        {
                            Log.Warn("Hicp reply not read: {error}", e.Message);
                        }
                    }
                });
            }

            Scan();
        }

        public void Scan()
        {
            foreach (UdpClient udp in _udpClients)
            {
                udp.Send(_textScanRequest, _textScanRequest.Length, _scanAddress, UdpPort);
                udp.Send(_binaryScanRequest, _binaryScanRequest.Length, _scanAddress, UdpPort);
            }
        }

        /// <summary>
        /// The finalizer only marks the object disposed; the clients are closed only through
        /// Dispose().
        /// </summary>
        ~Hicp()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (disposing)
            {
                GC.SuppressFinalize(this);
                foreach (UdpClient udp in _udpClients)
                {
                    udp.Close();
                }
            } 
            _disposed = true;
        }
    }
}
