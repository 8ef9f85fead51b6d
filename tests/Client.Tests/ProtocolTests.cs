using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Heroes.Client.Network.Hs;
using Motor.Client.Network;
using Motor.Client.Network.Dispatcher;
using Motor.Protocol.IO;
using Motor.Protocol.Messages;
using Xunit;

namespace Client.Tests
{
    public class ProtocolTests
    {
        private static byte[] Write(params KeyValuePair<IMessage, int>[] messages)
        {
            var stream = new MemoryStream();
            foreach (var message in messages)
            {
                MessageFactory.WriteMessage(stream, message.Key, message.Value);
            }
            return stream.ToArray();
        }

        private static KeyValuePair<IMessage, int> Pair(IMessage message, int correlationId)
        {
            return new KeyValuePair<IMessage, int>(message, correlationId);
        }

        [Fact]
        public void WrittenMessageComesBackWholeFromSmallChunks()
        {
            var bytes = Write(Pair(new SetCharacterName { Value = "Aria" }, 42));
            var builder = new MessageBuilder(1024);
            var received = new List<MessageData>();
            for (var offset = 0; offset < bytes.Length; offset += 3)
            {
                received.AddRange(builder.Build(bytes, offset, Math.Min(3, bytes.Length - offset)));
            }

            var data = Assert.Single(received);
            Assert.Equal(42, data.Header.CorrelationId);
            Assert.Equal("Aria", Assert.IsType<SetCharacterName>(data.Message).Value);
        }

        [Fact]
        public void TwoMessagesInOneBufferComeBackAsTwo()
        {
            var bytes = Write(Pair(Ping.Default, 1), Pair(new SetCharacterName { Value = "Bo" }, 2));
            var received = new MessageBuilder(1024).Build(bytes, 0, bytes.Length).ToList();

            Assert.Equal(new[] { 1, 2 }, received.Select(x => x.Header.CorrelationId));
            Assert.IsType<Ping>(received[0].Message);
            Assert.IsType<SetCharacterName>(received[1].Message);
        }

        [Fact]
        public void BadLengthOrUnknownIdIsRefused()
        {
            var tooLong = new MemoryStream();
            new MessageHeader { MessageLength = 5000, MessageId = Ping.Default.Id }.WriteToStream(tooLong);
            Assert.Throws<InvalidDataException>(() => new MessageBuilder(1024).Build(tooLong.ToArray(), 0, 12).ToList());

            Assert.Null(MessageFactory.CreateMessage(12345, new MemoryStream()));
            var unknown = new MemoryStream();
            new MessageHeader { MessageLength = 0, MessageId = 12345 }.WriteToStream(unknown);
            Assert.Throws<InvalidDataException>(() => new MessageBuilder(1024).Build(unknown.ToArray(), 0, 12).ToList());
        }

        [Fact]
        public void DispatcherHandsReplyToItsCorrelationIdAndReportsExpiredWait()
        {
            var dispatcher = new MessageDispatcher();
            Pong received = null;
            dispatcher.Subscribe<Pong, LoginFail>(7, (sender, message) => received = message, null);
            dispatcher.Subscribe<Pong, LoginFail>(8, (sender, message) => { }, null);

            Assert.False(dispatcher.Dispatch(null, new MessageHeader { CorrelationId = 9 }, new Pong()));
            Assert.Null(received);
            Assert.True(dispatcher.Dispatch(null, new MessageHeader { CorrelationId = 7 }, new Pong()));
            Assert.NotNull(received);

            Assert.False(dispatcher.HasExpiredSubscription(TimeSpan.FromMinutes(1)));
            Thread.Sleep(20);
            Assert.True(dispatcher.HasExpiredSubscription(TimeSpan.FromMilliseconds(10)));
        }

        [Fact]
        public void OldProtocolBuilderFramesAndReadsBack()
        {
            var body = Enumerable.Range(0, 2000).Select(i => (byte) (i % 7)).ToArray();
            var builder = new HsMessageBuilder(new HsConfig
            {
                ReceiveBufferSize = 8192,
                Key = "000102030405060708090a0b0c0d0e0f",
                Encryption = true
            });

            var frame = builder.Build(1, body);

            Assert.Equal(body, Assert.Single(builder.Read(frame, 0, frame.Length)));
        }

        [Fact]
        public void ClientOpensASessionWithAServerOnTheLocalMachine()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var opened = false;
                var client = new MotorClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, new MotorClientConfig());
                client.SessionOpened += (sender, e) => opened = true;
                client.Open();
                for (var i = 0; i < 500 && !opened; i++)
                {
                    Thread.Sleep(10);
                    client.ProcessMessages();
                }
                client.Close();

                Assert.True(opened);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
