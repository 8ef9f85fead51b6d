using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Motor.Client.Network;
using Motor.Protocol.Messages;
using Motor.Shared;
using Xunit;

namespace Client.Tests
{
    /// <summary>Another player on his own raw Motor connection, as a second client would be: the test plays him.
    /// With chatOf, the chat connection of that player (JoinChat) instead of a new guest's login.</summary>
    public sealed class OtherPlayer
    {
        private readonly StartedGame _game;
        private readonly MotorClient _client;
        public readonly List<IMessage> Received = new List<IMessage>();
        public readonly Character Character;

        public OtherPlayer(StartedGame game, OtherPlayer chatOf = null, Action<Character> setUp = null)
        {
            _game = game;
            lock (game.Server.State)
            {
                Character = chatOf != null ? chatOf.Character : game.Server.State.CreateCharacter(ObjectId.Empty, ObjectId.Empty);
                if (chatOf == null)
                {
                    Character.Ticket = ObjectId.NewObjectId();
                    if (setUp != null) setUp(Character);
                }
            }
            var opened = false;
            _client = new MotorClient("127.0.0.2", game.Server.TcpPort, new MotorClientConfig());
            _client.SessionOpened += (c, e) => opened = true;
            _client.MessageReceived += (c, m) => Received.Add(m);
            _client.Open();
            Assert.True(game.RunUntil(() => { _client.ProcessMessages(); return opened; }));
            Assert.EndsWith("Success", Ask(chatOf == null ? (IMessage)new Login { CharacterId = Id, Ticket = Character.Ticket } : new JoinChat { CharacterId = Id }).Name);
        }

        public ObjectId Id
        {
            get { return Character.Id; }
        }

        public IMessage Ask(IMessage request)
        {
            IMessage reply = null;
            _client.SendMessage<IMessage>(request, (c, m) => reply = m);
            Assert.True(_game.RunUntil(() => { _client.ProcessMessages(); return reply != null; }));
            return reply;
        }

        /// <summary>The last push of this kind the server sent him.</summary>
        public T Got<T>() where T : class
        {
            _client.ProcessMessages();
            return Received.OfType<T>().LastOrDefault();
        }
    }
}
