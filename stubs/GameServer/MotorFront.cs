// Stand-in for the game's servers (not rebuilt): answers plainly from memory.
// The Motor TCP side on 127.0.0.2 (frontend and chat on one port): reads frames with the project's MessageBuilder and
// answers with MessageFactory.WriteMessage, echoing each request's correlation id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Motor.Protocol.IO;
using Motor.Protocol.Messages;

namespace GameServer
{
    public sealed class Session
    {
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly object _sendLock = new object();

        public Session(TcpClient client)
        {
            _client = client;
            _stream = client.GetStream();
        }

        public Character Character { get; set; }

        /// <summary>Set by JoinChat: this connection gets the chat broadcasts.</summary>
        public bool InChat { get; set; }

        public NetworkStream Stream { get { return _stream; } }

        /// <summary>Sends one message; correlationId 0 is a push.</summary>
        public void Send(IMessage message, int correlationId)
        {
            var memory = new MemoryStream();
            MessageFactory.WriteMessage(memory, message, correlationId);
            // The client's receive buffer holds at most this much body.
            if (memory.Length - MessageHeader.Size > 16372)
                Console.WriteLine("GameServer: {0} body is {1} bytes, more than the client reads", message.Name, memory.Length - MessageHeader.Size);
            try
            {
                lock (_sendLock)
                    _stream.Write(memory.GetBuffer(), 0, (int)memory.Length);
            }
            catch (Exception e)
            {
                Console.WriteLine("GameServer TCP send failed: " + e.Message);
            }
        }

        public void Close()
        {
            _client.Close();
        }
    }

    public sealed class MotorFront
    {
        private readonly StandInServer _server;
        private TcpListener _listener;

        public MotorFront(StandInServer server)
        {
            _server = server;
        }

        public readonly List<Session> Sessions = new List<Session>();

        public int Port { get; private set; }

        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Parse("127.0.0.2"), port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer TCP" }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
            lock (Sessions)
                foreach (var session in Sessions.ToArray())
                    session.Close();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                client.NoDelay = true;
                var session = new Session(client);
                lock (Sessions)
                    Sessions.Add(session);
                new Thread(() => ReadLoop(session)) { IsBackground = true, Name = "GameServer session" }.Start();
            }
        }

        private void ReadLoop(Session session)
        {
            var buffer = new byte[8192];
            using (var builder = new MessageBuilder(64 * 1024))
            {
                try
                {
                    int read;
                    while ((read = session.Stream.Read(buffer, 0, buffer.Length)) > 0)
                        foreach (var data in builder.Build(buffer, 0, read))
                            _server.Dispatch(session, data.Message, data.Header.CorrelationId);
                }
                catch (Exception e)
                {
                    Console.WriteLine("GameServer TCP session ended: " + e.Message);
                }
            }
            lock (Sessions)
                Sessions.Remove(session);
            session.Close();
        }
    }
}
