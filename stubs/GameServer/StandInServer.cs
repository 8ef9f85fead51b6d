// Stand-in for the game's servers (not rebuilt): answers plainly from memory.
// The server a test or the command line starts: HTTP on 127.0.0.1, Motor TCP (frontend and chat) on 127.0.0.2,
// Graylog's GELF TCP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Motor.Protocol.Messages;
using Motor.Shared;

namespace GameServer
{
    public sealed partial class StandInServer : IDisposable
    {
        private readonly Dictionary<Type, Func<Session, IMessage, IMessage>> _handlers = new Dictionary<Type, Func<Session, IMessage, IMessage>>();
        private readonly HttpFront _http;
        private readonly MotorFront _motor;
        private List<KeyValuePair<Session, IMessage>> _pushes = new List<KeyValuePair<Session, IMessage>>();

        /// <summary>Reads design_model.json, server_data.json and lang_*.txt from dataDirectory (default: next to this assembly).</summary>
        public StandInServer(string dataDirectory = null)
        {
            dataDirectory = dataDirectory ?? Path.GetDirectoryName(typeof(StandInServer).Assembly.Location);
            State = new GameState(dataDirectory);
            _http = new HttpFront(this, dataDirectory);
            _motor = new MotorFront(this);
            RegisterHandlers();
            RegisterSocialHandlers();
        }

        /// <summary>Accounts, characters with their profiles and what each sent, clans. Lock it while reading from another thread.</summary>
        public GameState State { get; private set; }

        public int HttpPort { get { return _http.Port; } }

        public int TcpPort { get { return _motor.Port; } }

        /// <summary>The URL the client's environment gets its Endpoints from.</summary>
        public string EndpointsUrl { get { return "http://127.0.0.1:" + HttpPort + "/endpoints"; } }

        /// <summary>Starts listening; a port of 0 takes a free one (see HttpPort, TcpPort, LoggerEndpoint).</summary>
        public void Start(int httpPort = 0, int tcpPort = 0, int logPort = 0)
        {
            _motor.Start(tcpPort);
            _http.Start(httpPort);
            _gelf.Start(logPort);
            Console.WriteLine("GameServer: endpoints {0}, Motor TCP 127.0.0.2:{1}, GELF TCP {2}", EndpointsUrl, TcpPort, LoggerEndpoint);
        }

        public void Stop()
        {
            _http.Stop();
            _motor.Stop();
            _gelf.Stop();
        }

        public void Dispose()
        {
            Stop();
        }

        private void On<T>(Func<Session, T, IMessage> handler) where T : IMessage
        {
            _handlers.Add(typeof(T), (session, message) => handler(session, (T)message));
        }

        /// <summary>Sends a message now, with correlation id 0, to the character's frontend sessions: what the server
        /// pushes on its own (wallet updates, notices, Bye).</summary>
        public void PushNow(ObjectId characterId, IMessage message)
        {
            var character = State.FindCharacter(characterId);
            lock (_motor.Sessions)
                foreach (var session in _motor.Sessions.Where(s => s.Character == character && !s.InChat).ToList())
                    session.Send(message, 0);
        }

        /// <summary>Closes the character's frontend connections, as a lost network does.</summary>
        public void Drop(ObjectId characterId)
        {
            var character = State.FindCharacter(characterId);
            lock (_motor.Sessions)
                foreach (var session in _motor.Sessions.Where(s => s.Character == character && !s.InChat).ToList())
                    session.Close();
        }

        /// <summary>Queues a message with correlation id 0, sent after the current reply.</summary>
        private void Push(Session session, IMessage message)
        {
            _pushes.Add(new KeyValuePair<Session, IMessage>(session, message));
        }

        private void Push(Character character, IMessage message, bool chat = false)
        {
            lock (_motor.Sessions)
                foreach (var session in _motor.Sessions.Where(s => s.Character == character && s.InChat == chat))
                    Push(session, message);
        }

        private IEnumerable<Session> ChatSessions()
        {
            lock (_motor.Sessions)
                return _motor.Sessions.Where(s => s.InChat && s.Character != null).ToList();
        }

        internal void Dispatch(Session session, IMessage message, int correlationId)
        {
            IMessage reply = null;
            Func<Session, IMessage, IMessage> handler;
            List<KeyValuePair<Session, IMessage>> pushes;
            var handled = _handlers.TryGetValue(message.GetType(), out handler);
            lock (State)
            {
                _pushes = new List<KeyValuePair<Session, IMessage>>();
                try
                {
                    if (handled)
                        reply = handler(session, message);
                }
                catch (Exception e)
                {
                    Console.WriteLine("GameServer: {0} failed: {1}", message.Name, e);
                }
                var character = session.Character;
                State.Log.Add(new KeyValuePair<ObjectId, string>(character == null ? ObjectId.Empty : character.Id, message.Name));
                if (character != null)
                    lock (character.Received)
                        character.Received.Add(message.Name);
                pushes = _pushes;
            }
            if (!handled)
            {
                Console.WriteLine("GameServer: no handler for {0}, nothing sent", message.Name);
                return;
            }
            Console.WriteLine("GameServer TCP {0} #{1} -> {2}", message.Name, correlationId, reply == null ? "nothing" : reply.Name);
            if (reply != null)
                session.Send(reply, correlationId);
            foreach (var push in pushes)
                push.Key.Send(push.Value, 0);
        }
    }
}
