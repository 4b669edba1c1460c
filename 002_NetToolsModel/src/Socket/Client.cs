/*
 * Wraps a TCP connection to a device on a fixed port and delivers the received bytes as ASCII
 * strings through events. Connect starts an asynchronous connect. Its callback stores the network
 * stream and raises ClientConnectEvent with true or false. StartReceiving and Send both use that
 * stream, so they belong after a true result. StartReceiving runs a loop on a new thread that
 * raises ClientReceiveEvent for each chunk read, and raises ClientConnectEvent with false when the
 * stream ends or fails. Disconnect, and Dispose through it, flush and close the connection.
 */
using NLog;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NetTools.Model.Socket
{
    public sealed class Client : IClient, IDisposable
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        private TcpClient _tcpClient;
        private NetworkStream _stream;
        private Thread _receiveThread;
        private const int Port = 7;
        public event EventHandler<string> ClientReceiveEvent;
        public event EventHandler<bool> ClientConnectEvent;
        private bool _disposed;

        #region Public Methods

        /// <summary>
        /// Returning true only means the attempt has started; the actual outcome arrives later on
        /// another thread through ClientConnectEvent, raised by ConnectCallback.
        /// </summary>
        public bool Connect(IPAddress ipAddress)
        {
            try
            {
                _tcpClient = new TcpClient();
                _tcpClient.BeginConnect(ipAddress, Port, ConnectCallback, _tcpClient);
                return true;
            }
            catch (Exception e)
            {
                Log.Error(e, nameof(Connect));
                return false;
            }
        }

        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                // Retrieve the socket from the state object.
                var client = (TcpClient)ar.AsyncState;

                // Complete the connection.
                client.EndConnect(ar);

                // Send and ReceiveThread both read this stream; if EndConnect throws, it is never
                // assigned and the failure is reported through the event instead.
                _stream = client.GetStream();

                ClientConnectEvent?.Invoke(this, true);
            }
            catch (Exception e)
            {
                Log.Error(e, nameof(ConnectCallback));

                ClientConnectEvent?.Invoke(this, false);
            }
        }

        public void StartReceiving()
        {
            try
            {
                _receiveThread = new Thread(ReceiveThread);
                _receiveThread.Start();
            }
            catch (Exception e)
            {
                Log.Error(e, nameof(StartReceiving));
            }
        }

        /// <summary>
        /// Each read returns whatever has arrived, up to 1024 bytes, so one protocol message may be
        /// split across several events or several may share one; the session listener parses
        /// character by character to cope with this.
        /// </summary>
        private async void ReceiveThread()
        {
            while (true)
            {
                try
                {
                    var rxData = new byte[1024];
                    var bytesReceived = await _stream.ReadAsync(rxData, 0, 1024);
                    // A zero-byte read means the remote side closed the connection, so it is
                    // reported as a disconnect and the loop ends.
                    if (bytesReceived == 0)
                    {
                        ClientConnectEvent?.Invoke(this, false);
                        break;
                    }
                    // Each byte becomes one char, and bytes above 127 decode as '?'.
                    var response = Encoding.ASCII.GetString(rxData, 0, bytesReceived);
                    ClientReceiveEvent?.Invoke(this, response);
                }
                catch (ObjectDisposedException)
                {
                    // Closing the client in Disconnect disposes the stream, so a pending read ends
                    // here and is reported as a disconnect.
                    ClientConnectEvent?.Invoke(this, false);
                    break;
                }
                catch (Exception e)
                {
                    Log.Error(e, nameof(ReceiveThread));
                    ClientConnectEvent?.Invoke(this, false);
                    break;
                }
            }
        }

        /// <summary>
        /// Writes synchronously on the caller's thread. Any exception, including the one thrown
        /// when no stream exists yet, is logged and returned as false.
        /// </summary>
        public bool Send(string data)
        {
            try
            {
                var txBytes = Encoding.ASCII.GetBytes(data);
                _stream.Write(txBytes, 0, txBytes.Length);
                return true;
            }
            catch (Exception e)
            {
                Log.Error(e, nameof(Send));
                return false;
            }
        }

        #endregion Public Methods

        #region Public C'tors

        public void Disconnect()
        {
            try
            {
                _stream?.Flush();
                _tcpClient.Close();
                _receiveThread?.Abort();
            }
            catch (Exception e)
            {
                Log.Error(e, nameof(Disconnect));
            }
        }

        ~Client()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the explicit Dispose path calls Disconnect; the finalizer path only sets the flag,
        /// and later calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                GC.SuppressFinalize(this);
                Disconnect();
            }

            _disposed = true;
        }

        #endregion Public C'tors
    }
}
