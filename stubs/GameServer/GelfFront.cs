// Stand-in for the game's servers (not rebuilt): answers plainly from memory.
// Graylog's GELF input over TCP on 127.0.0.1: JSON messages each ended by a zero byte, each written to the server's log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public sealed class GelfFront
    {
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private TcpListener _listener;

        /// <summary>Every message received, its JSON. Lock it while reading from another thread.</summary>
        public readonly List<string> Messages = new List<string>();

        public int Port { get; private set; }

        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer GELF" }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
            lock (_clients)
                foreach (var client in _clients)
                    client.Close();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                lock (_clients)
                    _clients.Add(client);
                new Thread(() => ReadLoop(client)) { IsBackground = true, Name = "GameServer GELF session" }.Start();
            }
        }

        private void ReadLoop(TcpClient client)
        {
            var message = new MemoryStream();
            try
            {
                using (client)
                using (var stream = new BufferedStream(client.GetStream()))
                {
                    int b;
                    while ((b = stream.ReadByte()) >= 0)
                    {
                        if (b != 0)
                        {
                            message.WriteByte((byte)b);
                            continue;
                        }
                        var json = Encoding.UTF8.GetString(message.ToArray());
                        message.SetLength(0);
                        lock (Messages)
                            Messages.Add(json);
                        Console.WriteLine("GameServer GELF " + json);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("GameServer GELF connection ended: " + e.Message);
            }
        }
    }

    public sealed partial class StandInServer
    {
        private readonly GelfFront _gelf = new GelfFront();

        /// <summary>The log messages the client sent (GELF JSON), as received.</summary>
        public List<string> LogMessages { get { return _gelf.Messages; } }

        /// <summary>Where the client's GraylogHandler sends its log ("host:port", the client's GAME_LOGGER_ENDPOINT).</summary>
        public string LoggerEndpoint { get { return "127.0.0.1:" + _gelf.Port; } }
    }
}
