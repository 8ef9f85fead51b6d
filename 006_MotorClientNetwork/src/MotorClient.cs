/*
 * Wraps a SuperSocket TCP session, plain or SSL depending on the config, and turns its
 * network-thread callbacks into queued event objects that the owner handles later on its own
 * thread by calling ProcessMessages. Incoming bytes go through the message builder into
 * SessionMessageEvent entries, and each one is passed to the MessageReceived event and then to the
 * dispatcher, with MissedHandler as the fallback. Outgoing messages are serialized into a memory
 * stream and sent at once. Request/response sends register their handlers under a new correlation
 * id before the bytes leave. Open must be called, and the connection must have completed, before
 * any SendMessage call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Motor.Client.Network.Dispatcher;
using Motor.Client.Network.Event;
using Motor.Protocol.IO;
using Motor.Protocol.Messages;
using SuperSocket.ClientEngine;

namespace Motor.Client.Network
{
    public class MotorClient : IDisposable
    {
        private readonly EndPoint _endpoint;
        private readonly MotorClientConfig _config;
        private readonly TcpClientSession _session;
        private readonly Queue<EventArgs> _eventQueue;
        /// <summary>
        /// Sized to twice the configured receive buffer, so it has room for more than one receive's
        /// worth of bytes.
        /// </summary>
        private readonly MessageBuilder _messageBuilder;
        private readonly MessageDispatcher _messageDispatcher;

        /// <summary>
        /// Starts at 0 and is pre-incremented, so the first correlated request gets 1 while plain
        /// sends use 0.
        /// </summary>
        private int _correlationId;

        public MotorClient(string host, int port, MotorClientConfig config)
        {
            _endpoint = new IPEndPoint(HostAddressResolver.GetHostAddress(host), port);
            _config = config;
            _session = CreateSession(_config);
            _eventQueue = new Queue<EventArgs>();
            _messageBuilder = new MessageBuilder(_config.ReceiveBufferSize * 2);
            _messageDispatcher = new MessageDispatcher();
        }

        public event Action<MotorClient, SessionOpenedEvent> SessionOpened;
        public event Action<MotorClient, SessionClosedEvent> SessionClosed;
        public event Action<MotorClient, SessionFailedEvent> SessionFailed;
        public event Action<MotorClient, SessionMessageEvent> MissedHandler;
        public event Action<MotorClient, IMessage> MessageReceived;
        public event Action<MotorClient, IMessage> MessageSent;

        /// <summary>
        /// Handlers are attached before Connect so that a connect completing synchronously inside
        /// Connect is still queued.
        /// </summary>
        public void Open()
        {
            _session.Connected += OnSessionOpened;
            _session.Closed += OnSessionClosed;
            _session.Error += OnSessionFailed;
            _session.DataReceived += OnSessionMessage;
            _session.Connect(_endpoint);
        }

        /// <summary>
        /// Handlers are detached before the session is closed, so an explicit Close queues no
        /// SessionClosedEvent of its own.
        /// </summary>
        public void Close()
        {
            _session.Connected -= OnSessionOpened;
            _session.Closed -= OnSessionClosed;
            _session.Error -= OnSessionFailed;
            _session.DataReceived -= OnSessionMessage;
            _session.Close();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Subscribe<T>(MessageHandler<T> handler) where T : IMessage
        {
            _messageDispatcher.Subscribe(handler);
        }

        public void Unsubscribe<T>(MessageHandler<T> handler) where T : IMessage
        {
            _messageDispatcher.Unsubscribe(handler);
        }

        public void UnsubscribeAll()
        {
            _messageDispatcher.UnsubscribeAll();
        }

        public void SendMessage(IMessage message)
        {
            ThrowIfConnectionNotOpened();
            SendMessageInternal(message);
        }

        /// <summary>
        /// The second handler slot is filled with the base Message type and null, so only one
        /// response handler is registered for the id.
        /// </summary>
        [SuppressMessage("ReSharper", "UseNameofExpression")]
        public void SendMessage<TResponse1>(IMessage message, MessageHandler<TResponse1> handler1) where TResponse1 : IMessage
        {
            ThrowIfConnectionNotOpened();

            var correlationId = GetCorrelationId();
            // The subscription exists before the request is sent, so even an immediate reply finds
            // its handler.
            _messageDispatcher.Subscribe<TResponse1, Message>(correlationId, handler1, null);

            SendMessageInternal(message, correlationId);
        }

        [SuppressMessage("ReSharper", "UseNameofExpression")]
        public void SendMessage<TResponse1, TResponse2>(IMessage message, MessageHandler<TResponse1> handler1, MessageHandler<TResponse2> handler2) where TResponse1 : IMessage where TResponse2 : IMessage
        {
            ThrowIfConnectionNotOpened();

            var correlationId = GetCorrelationId();
            _messageDispatcher.Subscribe(correlationId, handler1, handler2);

            SendMessageInternal(message, correlationId);
        }

        /// <summary>
        /// Must be called regularly by the owner; all events except MessageSent are raised here on
        /// the caller's thread. It drains every queued event, including ones queued while it runs.
        /// A handler that throws becomes a Logical failure event raised directly rather than
        /// queued, and the loop then continues. If the SessionFailed handler itself throws in that
        /// case, the exception escapes this method.
        /// </summary>
        public void ProcessMessages()
        {
            EventArgs eventArgs;
            while (TryDequeue(out eventArgs))
            {
                try
                {
                    HandleEvent(eventArgs);
                }
                catch (Exception e)
                {
                    HandleEvent(new SessionFailedEvent(SessionFailedEvent.FailedReason.Logical, e));
                }
            }

            // Runs once per call even when the queue was empty, so an unanswered correlated
            // request still fails after ReceiveTimeout.
            if (_messageDispatcher.HasExpiredSubscription(_config.ReceiveTimeout))
            {
                HandleEvent(new SessionFailedEvent(SessionFailedEvent.FailedReason.Timeout, null));
            }
        }

        /// <summary>
        /// Hands out queued events one at a time without raising any of the public events.
        /// </summary>
        internal bool TryGetEvent(out EventArgs eventArgs)
        {
            return TryDequeue(out eventArgs);
        }

        private static TcpClientSession CreateSession(MotorClientConfig config)
        {
            if (config.Encrypted)
            {
                var session = new SslStreamTcpSession();
                session.ReceiveBufferSize = config.ReceiveBufferSize;
                session.Security = new SecurityOption();
                // Certificates that fail validation cause the SSL handshake to be rejected.
                session.Security.AllowUnstrustedCertificate = false;
                return session;
            }
            else
            {
                var session = new ConnectingTcpSession();
                session.ReceiveBufferSize = config.ReceiveBufferSize;
                return session;
            }
        }

        /// <summary>
        /// The package's Connect ignores what Socket.ConnectAsync returns, so a connect that completes
        /// at once (as on loopback now and then) never raised Connected; this one takes both ways.
        /// </summary>
        private class ConnectingTcpSession : AsyncTcpSession
        {
            public override void Connect(EndPoint remoteEndPoint)
            {
                var e = new SocketAsyncEventArgs();
                e.RemoteEndPoint = remoteEndPoint;
                e.Completed += OnConnectCompleted;
                // ConnectAsync returning false means the operation already finished and Completed
                // will not fire, so the completion handler is called here directly.
                if (!Socket.ConnectAsync(SocketType.Stream, ProtocolType.Tcp, e))
                {
                    OnConnectCompleted(null, e);
                }
            }

            private void OnConnectCompleted(object sender, SocketAsyncEventArgs e)
            {
                // Unhooking keeps these event args from calling back into this session again.
                e.Completed -= OnConnectCompleted;
                // Passes the connected socket and the args to the base class, which runs its usual
                // post-connect handling from there.
                ProcessConnect(e.ConnectSocket, null, e, null);
            }
        }

        private void ThrowIfConnectionNotOpened()
        {
            // Checks the live session state, so it also throws after the peer has dropped the
            // connection.
            if (!_session.IsConnected)
            {
                throw new Exception("Can't send message before network connection is opened");
            }
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
                _messageBuilder.Dispose();
            }
        }

        private int GetCorrelationId()
        {
            // No thread synchronization here, so correlated sends are expected from a single
            // thread.
            return ++_correlationId;
        }

        private void OnSessionOpened(object sender, EventArgs e)
        {
            Enqueue(new SessionOpenedEvent());
        }

        private void OnSessionClosed(object sender, EventArgs e)
        {
            Enqueue(new SessionClosedEvent());
        }

        /// <summary>
        /// Transport errors are queued with the Internal reason, unlike handler exceptions, which
        /// ProcessMessages reports as Logical.
        /// </summary>
        private void OnSessionFailed(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {
            Enqueue(new SessionFailedEvent(SessionFailedEvent.FailedReason.Internal, e.Exception));
        }

        private void OnSessionMessage(object sender, DataEventArgs e)
        {
            // The builder may yield zero, one or several messages for a single received chunk;
            // each becomes its own queued event, in order.
            foreach (var messageData in _messageBuilder.Build(e.Data, e.Offset, e.Length))
            {
                Enqueue(new SessionMessageEvent(messageData.Header, messageData.Message));
            }
        }

        [SuppressMessage("ReSharper", "UseNameofExpression")]
        private void HandleEvent(EventArgs eventArgs)
        {
            var openedEvent = eventArgs as SessionOpenedEvent;
            if (openedEvent != null)
            {
                if (SessionOpened != null)
                {
                    SessionOpened(this, openedEvent);
                }
                return;
            }

            var closedEvent = eventArgs as SessionClosedEvent;
            if (closedEvent != null)
            {
                if (SessionClosed != null)
                {
                    SessionClosed(this, closedEvent);
                }
                return;
            }

            var failedEvent = eventArgs as SessionFailedEvent;
            if (failedEvent != null)
            {
                if (SessionFailed != null)
                {
                    SessionFailed(this, failedEvent);
                }
                return;
            }

            var messageEvent = eventArgs as SessionMessageEvent;
            if (messageEvent != null)
            {
                // MessageReceived sees every incoming message, whether or not a subscription
                // handles it afterwards.
                if (MessageReceived != null)
                {
                    MessageReceived(this, messageEvent.Message);
                }

                // MissedHandler is raised only when the dispatcher reports that no subscription
                // took the message.
                if (!_messageDispatcher.Dispatch(this, messageEvent.Header, messageEvent.Message))
                {
                    if (MissedHandler != null)
                    {
                        MissedHandler(this, messageEvent);
                    }
                }

                return;
            }
        }

        private void SendMessageInternal(IMessage message, int correlationId = 0)
        {
            var stream = new MemoryStream();
            var bytesWritten = MessageFactory.WriteMessage(stream, message, correlationId);
            // GetBuffer returns the stream's whole backing array, which can be longer than the
            // data, so only bytesWritten bytes are sent.
            _session.Send(stream.GetBuffer(), 0, bytesWritten);

            // Raised synchronously on the sending thread, not through the queue.
            if (MessageSent != null)
            {
                MessageSent(this, message);
            }
        }

        private void Enqueue(EventArgs e)
        {
            // Session callbacks run on network threads while draining happens on the owner's
            // thread, so every queue access goes through this lock.
            lock (_eventQueue)
            {
                _eventQueue.Enqueue(e);
            }
        }

        private bool TryDequeue(out EventArgs e)
        {
            lock (_eventQueue)
            {
                // The count check and the dequeue happen under the same lock, so another thread
                // cannot empty the queue between them.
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
