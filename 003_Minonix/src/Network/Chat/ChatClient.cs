/*
 * Runs a separate, unencrypted MotorClient connection for chat, exposed through a static Instance.
 * OpenConnection creates and opens the client and hands it to a ChatPublisher, which republishes
 * incoming chat notifications. Update, which the constructor registers with
 * MonoBehaviourEventManager, pumps the client's queued messages. While no client exists, join and
 * clan requests do nothing and sends fail immediately. When the session closes or fails, the
 * handlers notify OnClosed or OnFail, detach themselves and dispose the client, so a new
 * OpenConnection is needed to chat again.
 */
using System;
using Minonix.Client.Core.MonoBehaviourEvents;
using Minonix.Client.Core.MonoBehaviourEvents.Listeners;
using Minonix.Client.Core.Singleton;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Client.Network;
using Motor.Client.Network.Event;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using Network.Publisher;

namespace Network.Chat
{
    public sealed class ChatClient : IChatClient, IUpdateListener
    {
        private static readonly ChatClient _instance = new ChatClient();

        private MotorClient _client;

        public ChatClient()
        {
            Publisher = new ChatPublisher();
            MonoBehaviourEventManager.Instance.Subscribe(this);
        }

        public Action OnSuccess { get; set; }

        public Action OnClosed { get; set; }

        public Action OnFail { get; set; }

        public static ChatClient Instance
        {
            get { return _instance; }
        }

        public INetworkPublisher Publisher { get; private set; }

        public bool Active
        {
            // True from OpenConnection until Dispose clears the client, including while the
            // session is still opening.
            get { return _client != null; }
        }

        public void OpenConnection(Uri uri)
        {
            var config = new MotorClientConfig
            {
                Encrypted = false,
                ReceiveBufferSize = 8192,
                ReceiveTimeout = TimeSpan.FromSeconds(60)
            };
            _client = new MotorClient(uri.Host, uri.Port, config);
            _client.Open();
            _client.SessionOpened += OnSessionOpen;
            _client.SessionClosed += OnSessionClosed;
            _client.SessionFailed += OnSessionFail;
            ((ChatPublisher)Publisher).Initialize(_client);
        }

        public void JoinChat(ObjectId characterId, Action<JoinChatSuccess> success, Action<JoinChatFail> fail)
        {
            // Without a client, the request is dropped silently and neither callback runs, unlike
            // SendChatMessage, which reports a failure.
            if (_client == null)
                return;
            var message = new JoinChat {CharacterId = characterId};
            // The lambdas drop the sender argument, so callers receive only the typed response.
            _client.SendMessage<JoinChatSuccess, JoinChatFail>(message, (sender, response) => success(response),
                (sender, response) => fail(response));
        }

        public void EnterClanChat(Action<EnterClanChatSuccess> success, Action<EnterClanChatFail> fail)
        {
            if (_client == null)
                return;
            var message = new EnterClanChat();
            _client.SendMessage<EnterClanChatSuccess, EnterClanChatFail>(message,
                (sender, response) => success(response),
                (sender, response) => fail(response));
        }

        public void LeaveClanChat(Action<LeaveClanChatSuccess> success, Action<LeaveClanChatFail> fail)
        {
            if (_client == null)
                return;
            var message = new LeaveClanChat();
            _client.SendMessage<LeaveClanChatSuccess, LeaveClanChatFail>(message,
                (sender, response) => success(response),
                (sender, response) => fail(response));
        }

        public void SendChatMessage(ChatRoom chatRoom, string body, Action<SendChatMessageSuccess> success,
            Action<SendChatMessageFail> fail)
        {
            SendChatMessage(chatRoom, null, body, success, fail);
        }

        public void SendChatMessage(ChatRoom chatRoom, ObjectId? characterId, string body,
            Action<SendChatMessageSuccess> success, Action<SendChatMessageFail> fail)
        {
            if (_client == null)
            {
                // With no client, the fail callback receives Reason Undefined immediately, without
                // any network call, so callers always get a callback.
                fail(new SendChatMessageFail {Reason = SendChatMessageFail.FailedReason.Undefined});
                return;
            }

            var message = new SendChatMessage {Room = chatRoom, Body = body, RecipientId = characterId};
            _client.SendMessage<SendChatMessageSuccess, SendChatMessageFail>(message,
                (sender, response) => success(response),
                (sender, response) => fail(response));
        }

        public void Update()
        {
            // Nothing else in this class calls ProcessMessages, so the client's queued messages
            // are handled only when Update runs.
            if (_client != null)
                _client.ProcessMessages();
        }

        public void Dispose()
        {
            if (_client != null)
            {
                // Nulling the client makes repeated Dispose calls do nothing and turns Active
                // false.
                _client.Close();
                _client = null;
            }
        }

        public void OnSessionClosed(MotorClient client, SessionClosedEvent closedEvent)
        {
            LogService.Log(this, LogType.Chat, "Chat Session closed " + closedEvent);

            if (OnClosed != null)
                OnClosed();
            // ClearConnection must run before Dispose, because it detaches the handlers only while
            // _client is still set.
            ClearConnection();
            Dispose();
        }

        private void OnSessionOpen(MotorClient client, SessionOpenedEvent openedEvent)
        {
            LogService.Log(this, LogType.Chat, "Chat Session opened");

            if (OnSuccess != null)
                OnSuccess();
        }

        private void OnSessionFail(MotorClient client, SessionFailedEvent failedEvent)
        {
            // The exception is logged alongside the reason only when one is present.
            if (failedEvent.Exception != null)
                LogService.Error(this, LogType.Chat, "Chat Session fail exception: {0}, reason: {1}",
                    failedEvent.Exception, failedEvent.Reason);
            else
                LogService.Error(this, LogType.Chat, "Chat Session fail reason: {0}", failedEvent.Reason);

            if (OnFail != null)
                OnFail();
            ClearConnection();
            Dispose();
        }

        private void ClearConnection()
        {
            if (_client != null)
            {
                _client.SessionOpened -= OnSessionOpen;
                _client.SessionFailed -= OnSessionFail;
                _client.SessionClosed -= OnSessionClosed;
            }
        }
    }
}
