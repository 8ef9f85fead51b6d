/*
 * Wraps a framed TCP session in a client that sends serialized messages and routes replies to
 * typed handlers. Session callbacks arrive on network threads and are only queued under a lock.
 * ProcessEvents, called by the owner, drains that queue and raises the public events on the
 * caller's thread. Outgoing messages are serialized, wrapped with their event and a correlation id
 * by the context provider, and sent. Incoming payloads are unwrapped, split into messages, mapped
 * to types through the message cache and dispatched by correlation id, so each response type must
 * be registered through Subscribe, Send or Handshake before it can be decoded.
 */
using Minonix.Network;
using Minonix.Network.Models;
using Minonix.Network.Requests;
using Minonix.Network.Responses;
using Heroes.Client.Network.Dispatcher;
using Heroes.Client.Network.Events;
using Heroes.Client.Network.Hs;
using Indigo.Network.Shared;
using System;
using System.Collections.Generic;

namespace Heroes.Client.Network
{
    public class HeroesClient : IClient, IDisposable
    {
        /// <summary>
        /// Last issued correlation id; it starts at 0, so the first request gets 1 and 0 stays free
        /// for sends that expect no reply.
        /// </summary>
        private int _correlationId;
        private readonly IMessageSerializer _serializer = ContextManager.Default.GetSerializer();

        private readonly HsSession _session;
        /// <summary>
        /// Holds session events raised on network threads until ProcessEvents drains them; every
        /// access goes through a lock on this queue.
        /// </summary>
        private readonly Queue<EventArgs> _eventQueue;
        
        private readonly IDispatcher _messageDispatcher;
        private readonly IMessageCache _messageCache;
        private readonly IMessageContextProvider _contextProvider;

        /// <summary>
        /// ProcessEvents looks handlers up by exact runtime type, so an unlisted event type raises
        /// KeyNotFoundException, which is caught there and reported as SessionError.
        /// </summary>
        private readonly Dictionary<Type, Action<EventArgs>> _actionsByType;

        public event Action<IClient, SessionOpenedEvent> SessionOpened;
        public event Action<IClient, SessionClosedEvent> SessionClosed;
        public event Action<IClient, SessionErrorEvent> SessionError;
        /// <summary>
        /// Raised with the whole raw payload once for each message that no handler took, so one
        /// payload carrying several messages can raise it more than once.
        /// </summary>
        public event Action<IClient, SessionMessageEvent> MissedHandler;

        public event Action<IClient, IMessageContext> MessageReceived;
        public event Action<IClient, IMessage> MessageSent;

        public HeroesClient(string host, int port, ClientConfig config)
        {
            _eventQueue = new Queue<EventArgs>();
            
            _messageDispatcher = new MessageDispatcher();
            _messageCache = new MessageCache();
            _contextProvider = new MessageContextProvider();

            _session = new HsSession(host, port,
                new HsConfig
                {
                    ReceiveBufferSize = config.ReceiveBufferSize,
                    Key = config.Key,
                    Compression = config.Compression,
                    Encryption = config.Encryption
                },
                ContextManager.Default.GetTimeAdapter());

            _actionsByType = new Dictionary<Type, Action<EventArgs>>
            {
                { typeof(SessionOpenedEvent), sessionEvent => ProcessSessionOpened((SessionOpenedEvent)sessionEvent) },
                { typeof(SessionMessageEvent), sessionEvent => ProcessSessionMessage((SessionMessageEvent)sessionEvent) },
                { typeof(SessionClosedEvent), sessionEvent => ProcessSessionClosed((SessionClosedEvent)sessionEvent) },
                { typeof(SessionErrorEvent), sessionEvent => ProcessSessionError((SessionErrorEvent)sessionEvent) }
            };
        }

        public void ForcePing()
        {
            Send(new UserPingRequest(),
                delegate(IClient sender, UserPingResponse message, ResponseStatusCode code)
                {
                    // A failed ping reply closes the underlying session.
                    if (!code.IsSuccess())
                    {
                        _session.Close();
                    }
                });
        }

        public bool IsConnected
        {
            // The session is set in the constructor; the null check only guards the property
            // itself.
            get { return _session?.IsConnected ?? false; }
        }
        
        public void Subscribe<TResponse>(MessageHandler<TResponse> handler) where TResponse : IMessage, new()
        {
            _messageDispatcher.Subscribe(handler);
            // Records the type so incoming messages with its id can be deserialized; without this
            // they are skipped.
            _messageCache.Register<TResponse>();
        }

        public void Unsubscribe<TResponse>(MessageHandler<TResponse> handler) where TResponse : IMessage, new()
        {
            // Only removes the handler; the type stays registered in the message cache.
            _messageDispatcher.Unsubscribe(handler);
        }

        public void Send(IMessage message)
        {
            // Correlation id 0 marks a message that waits for no reply.
            SendMessageInternal(message, 0);
        }

        public void Send<TResponse>(IMessage message, MessageHandler<TResponse> handler) where TResponse : IMessage, new()
        {
            var correlationId = GetCorrelationId();

            // The handler is bound to the new id before sending, so a reply cannot arrive before
            // its handler exists.
            _messageDispatcher.Subscribe(correlationId, handler);
            _messageCache.Register<TResponse>();
            
            SendMessageInternal(message, correlationId);
        }

        public void ProcessEvents()
        {
            EventArgs handler;
            // Each event is dequeued under the lock but handled outside it, so network threads can
            // keep enqueueing while handlers run.
            while (TryDequeue(out handler))
            {
                try
                {
                    // An exception from one event becomes a SessionError and the loop goes on with
                    // the next event.
                    _actionsByType[handler.GetType()](handler);
                }
                catch (Exception ex)
                {
                    ProcessSessionError(new SessionErrorEvent(ex));
                }
            }
        }

        public void Handshake<TResponse>(IMessage message, MessageHandler<TResponse> handler) where TResponse : IMessage, new()
        {
            var correlationId = GetCorrelationId();

            _messageDispatcher.Subscribe(correlationId, handler);
            _messageCache.Register<TResponse>();

            var data = _contextProvider.GetData(message.Event, correlationId, _serializer.Serialize(message));
            // Goes out on the session's authentication channel instead of the application channel
            // used by Send.
            _session.Handshake(data);

            MessageSent?.Invoke(this, message);
        }

        public void Open()
        {
            // Handlers are attached before connecting so the Opened event of this connection is
            // not missed.
            _session.Opened += OnOpened;
            _session.MessageReceived += OnMessageReceived;
            _session.Closed += OnClosed;
            _session.Error += OnError;

            _session.Open();
        }

        public void Close()
        {
            // The session is closed first, and only then are the handlers detached.
            _session.Close();

            _session.Opened -= OnOpened;
            _session.MessageReceived -= OnMessageReceived;
            _session.Closed -= OnClosed;
            _session.Error -= OnError;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void SendMessageInternal(IMessage message, int correlationId)
        {
            var data = _contextProvider.GetData(message.Event, correlationId, _serializer.Serialize(message));
            _session.Send(data);

            MessageSent?.Invoke(this, message);
        }

        private void OnOpened(object sender, EventArgs e)
        {
            // Network-thread callbacks only enqueue; public events are raised later from
            // ProcessEvents.
            Enqueue(new SessionOpenedEvent());
        }

        private void OnMessageReceived(object sender, HsDataEventArgs e)
        {
            Enqueue(new SessionMessageEvent(e.Data));
        }

        private void OnClosed(object sender, EventArgs e)
        {
            Enqueue(new SessionClosedEvent());
        }

        private void OnError(object sender, HsErrorEventArgs  e)
        {
            Enqueue(new SessionErrorEvent(e.Exception));
        }
        
        private int GetCorrelationId()
        {
            // Pre-increment gives 1, 2, 3 and so on; unlike the event queue, this counter is not
            // locked.
            return ++_correlationId;
        }

        private void ProcessSessionOpened(SessionOpenedEvent e)
        {
            SessionOpened?.Invoke(this, e);
        }

        private void ProcessSessionMessage(SessionMessageEvent e)
        {
            var context = _contextProvider.GetContext(e.Data);

            MessageReceived?.Invoke(this, context);

            // Status 200 means the envelope may hold several messages keyed by numeric id, each
            // dispatched with code 200 under the envelope's correlation id.
            if (context.Status == 200)
            {
                var messages = _serializer.ParseMessages(context.Data);

                foreach (KeyValuePair<int, string> messageData in messages)
                {
                    var type = _messageCache.GetTypeFor(messageData.Key);
                    if (type == null)
                    {
                        // Ids with no registered type are dropped without raising MissedHandler.
                        continue;
                    }

                    var message = _serializer.Deserialize(messageData.Value, type);

                    var isFound = _messageDispatcher.Dispatch(this, context.CorrelationId, (IMessage)message, 200);
                    if (!isFound)
                    {
                        MissedHandler?.Invoke(this, e);
                    }
                }
            }
            else
            {
                // Any other status sends a null message with code 500 to the handler for this
                // correlation id, so reply handlers must accept a null message.
                var isFound = _messageDispatcher.Dispatch(this, context.CorrelationId, null, 500);
                if (!isFound)
                {
                    MissedHandler?.Invoke(this, e);
                }
            }
        }

        private void ProcessSessionClosed(SessionClosedEvent e)
        {
            SessionClosed?.Invoke(this, e);
        }

        private void ProcessSessionError(SessionErrorEvent e)
        {
            SessionError?.Invoke(this, e);
        }
        
        private void Dispose(bool disposing)
        {
            // Only the disposing path does work: it closes the session and drops every handler.
            if (disposing)
            {
                Close();
                
                _messageDispatcher.UnsubscribeAll();
            }
        }
        
        private void Enqueue(EventArgs e)
        {
            lock (_eventQueue)
            {
                _eventQueue.Enqueue(e);
            }
        }
        
        private bool TryDequeue(out EventArgs e)
        {
            lock (_eventQueue)
            {
                // Checking Count under the same lock keeps the check and the Dequeue atomic with
                // respect to Enqueue.
                if (_eventQueue.Count > 0)
                {
                    e = _eventQueue.Dequeue();
                    return true;
                }
            }

            e = null;
            return false;
        }
    }
}
