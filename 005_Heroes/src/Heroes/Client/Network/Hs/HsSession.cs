/*
 * Owns one TCP connection to the server and frames outgoing data and splits incoming bytes into
 * messages through the message builder. The host is resolved to an IPv4 endpoint when the object
 * is built, and Open attaches socket handlers and connects. A timer starts once connected, and
 * every send restarts it. When it elapses with the connection still up, a ping goes out on the
 * authentication channel, so a ping follows every 28 seconds without a send. Close shuts the
 * socket, detaches handlers, stops the timer and disposes the builder.
 */
using Minonix.Network.Models;
using SuperSocket.ClientEngine;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Timers;

namespace Heroes.Client.Network.Hs
{
    /// <summary>
    /// Carries one complete message already split out of the byte stream by the builder.
    /// </summary>
    internal class HsDataEventArgs : EventArgs
    {
        public HsDataEventArgs(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; private set; }
    }
        
    internal sealed class HsSession
    {
        /// <summary>
        /// Channel ids handed to the builder: 0 for handshakes and pings, 1 for application data.
        /// </summary>
        internal const int PLUGIN_AUTH = 0;
        internal const int PLUGIN_APP = 1;

        /// <summary>
        /// Multiplied by 1000 for the timer, giving 28000 ms.
        /// </summary>
        internal const int CONNECTION_TIMEOUT = 0x1c;  //28 seconds
        
        private readonly TcpClientSession _session;
        private readonly IPEndPoint _endpoint;
        private readonly HsMessageBuilder _messageBuilder;

        /// <summary>
        /// Created only when a connection opens, so it is null until then.
        /// </summary>
        private Timer _timer;

        private readonly ITimeAdapter _timeAdapter;

        public HsSession(string host, int port, HsConfig config, ITimeAdapter timeAdapter)
        {
            _messageBuilder = new HsMessageBuilder(config);
            _timeAdapter = timeAdapter;

            // Resolving here means DNS failure surfaces from the constructor, not from Open.
            _session = CreateSession(config, _endpoint = GetEndpoint(host, port));
        }

        public event EventHandler Opened;
        public event EventHandler Closed;
        public event EventHandler<HsErrorEventArgs> Error;
        public event EventHandler<HsDataEventArgs> MessageReceived;

        public void Open()
        {
            _session.Connected += OnSessionOpened;
            _session.DataReceived += OnDataReceived;
            _session.Closed += OnSessionClosed;
            _session.Error += OnSessionError;

            _session.Connect(_endpoint);
        }

        public void Close()
        {
            _session.Close();

            _session.Connected -= OnSessionOpened;
            _session.DataReceived -= OnDataReceived;
            _session.Closed -= OnSessionClosed;
            _session.Error -= OnSessionError;

            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
            }

            _messageBuilder.Dispose();
        }

        public void Send(byte[] data)
        {
            SendInternal(PLUGIN_APP, data);
        }

        public void Handshake(byte[] data)
        {
            SendInternal(PLUGIN_AUTH, data);
        }

        public bool IsConnected
        {
            get { return _session.IsConnected; }
        }

        private void SendInternal(int pluginId, byte[] data)
        {
            // Throws a plain Exception when the socket is not connected.
            ThrowIfConnectionNotOpened();

            var buffer = _messageBuilder.Build(pluginId, data);
            _session.Send(buffer, 0, buffer.Length);

            // Each send pushes the next idle ping a full 28 seconds out.
            ResetTimer();
        }
        private void OnSessionOpened(object sender, EventArgs e)
        {
            InitTimer();
            Opened?.Invoke(this, e);
        }

        private void OnDataReceived(object sender, DataEventArgs e)
        {
            // One read may yield zero, one or several complete messages; each is raised as its own
            // event.
            foreach (var message in _messageBuilder.Read(e.Data, e.Offset, e.Length))
            {
                MessageReceived?.Invoke(this, new HsDataEventArgs(message));
            }
        }

        private void OnSessionClosed(object sender, EventArgs e)
        {
            Closed?.Invoke(this, e);
        }

        private void OnSessionError(object sender, ErrorEventArgs e)
        {
            var exception = e.Exception as SocketException;
            if (exception != null)
            {
                // A connection reset is swallowed here and never raised as Error.
                if (exception.SocketErrorCode == SocketError.ConnectionReset)
                {
                    return;
                }
            }

            Error?.Invoke(this, new HsErrorEventArgs(e.Exception));
        }

        private static TcpClientSession CreateSession(HsConfig config, IPEndPoint endpoint)
        {
            return new AsyncTcpSession { ReceiveBufferSize = config.ReceiveBufferSize };
        }

        private static IPEndPoint GetEndpoint(string host, int port)
        {
            var addresses = Dns.GetHostAddresses(host);
            // Takes the first IPv4 address that is neither Any nor None, so an IPv6-only host
            // fails with InvalidOperationException.
            var address = addresses.FirstOrDefault(x => x.AddressFamily == AddressFamily.InterNetwork
                                                        && !x.Equals(IPAddress.Any)
                                                        && !x.Equals(IPAddress.None));

            if (address != null)
            {
                return new IPEndPoint(address, port);
            }

            throw new InvalidOperationException("Unable to resolve server address");
        }

        private void ThrowIfConnectionNotOpened()
        {
            if (!_session.IsConnected)
            {
                throw new Exception("Can't send message before network connection is opened");
            }
        }

        private void InitTimer()
        {
            // A System.Timers.Timer raises Elapsed on a thread-pool thread and repeats until
            // stopped.
            _timer = new Timer
            {
                Interval = 1000 * CONNECTION_TIMEOUT
            };

            _timer.Elapsed += OnTimerTick;

            _timer.Start();
        }

        private void ResetTimer()
        {
            _timer.Stop();
            _timer.Interval = 1000 * CONNECTION_TIMEOUT;
            _timer.Start();
        }

        private void OnTimerTick(object sender, ElapsedEventArgs e)
        {
            if (_session.IsConnected)
            {
                // Handshake goes through SendInternal, so this ping also restarts the timer.
                Handshake(_messageBuilder.PingMessage);
            }
            else
            {
                // Once disconnected, the timer stays stopped until a new connection creates
                // another.
                _timer.Stop();
            }
        }
    }
}
