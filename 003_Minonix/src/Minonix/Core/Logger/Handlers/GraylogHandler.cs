/*
 * Sends log messages to a TCP log endpoint as GELF-style JSON. Each call builds a dictionary of
 * message and device fields on the calling thread and adds it to a bounded queue under a lock. A
 * background thread started by the constructor drains the queue, serializes each entry and writes
 * it, null-terminated, over a lazily opened connection. When the queue is full, new messages are
 * dropped and counted, and the count is reported as a warning ahead of the next accepted message.
 */
namespace Minonix.Core.Logger.Handlers
{
    using Minonix.Client.Core.Domain;
    using Minonix.Client.Network.Environment;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net.Sockets;
    using System.Threading;
    using UnityEngine;

    public sealed class GraylogHandler : ILogHandler
    {
        /// <summary>
        /// Once the queue holds this many messages, new ones are dropped and only counted.
        /// </summary>
        private const int MaxQueueSize = 256;

        /// <summary>
        /// Guards _queue and _skipCount, which both the caller threads and the pump thread touch.
        /// </summary>
        private readonly object _lock = new object();
        private readonly string _host;
        private readonly int _port;
        private readonly string _sessionStartTime;
        private readonly IDeviceData _deviceData;
        private readonly string _environment;
        private readonly string _bundleVersionName;
        private readonly IDictionary<UnityEngine.LogType, string> _logTypeMapping;
        private readonly Queue<GelfMessage> _queue;
        private readonly Thread _thread;

        /// <summary>
        /// Used only from the pump thread, so these fields need no lock.
        /// </summary>
        private StreamWriter _stream;
        private TcpClient _client;
        private int _skipCount;

        public GraylogHandler(IDeviceData deviceData, IEnvironment environment, string bundleVersionName)
        {
            // LoggerEndpoint must look like host:port; a missing colon or a non-numeric port makes
            // the constructor throw.
            string[] serverData = environment.LoggerEndpoint.Split(':');
            _host = serverData[0];
            _port = int.Parse(serverData[1]);
            _logTypeMapping =
                new Dictionary<UnityEngine.LogType, string>
                {
                    { UnityEngine.LogType.Log, UnityEngine.LogType.Log.ToString() },
                    { UnityEngine.LogType.Warning, UnityEngine.LogType.Warning.ToString() },
                    { UnityEngine.LogType.Error, UnityEngine.LogType.Error.ToString() },
                };
            _deviceData = deviceData;
            _environment = environment.Prefix;
            _bundleVersionName = bundleVersionName;
            // Captured once, so every message from this handler carries the same session start, in
            // UTC.
            _sessionStartTime = DateTime.UtcNow.ToString("dd.MM.yyyy HH:mm:ss");
            _queue = new Queue<GelfMessage>(MaxQueueSize);
            _thread = new Thread(PumpQueue);
            // A background thread does not keep the process alive on exit, which matters because
            // the pump loop itself never ends.
            _thread.IsBackground = true;
            _thread.Start();
        }

        /// <summary>
        /// Only the severity is forwarded; the category argument is not sent.
        /// </summary>
        public void Log(Minonix.Core.Logger.LogType type, string message)
        {
            Enqueue(GetLogMessage(UnityEngine.LogType.Log, message));
        }

        public void Warning(Minonix.Core.Logger.LogType type, string message)
        {
            Enqueue(GetLogMessage(UnityEngine.LogType.Warning, message));
        }

        public void Error(Minonix.Core.Logger.LogType type, string message)
        {
            Enqueue(GetLogMessage(UnityEngine.LogType.Error, message));
        }

        /// <summary>
        /// Runs on the caller's thread, so the timestamp and the stack trace from StackTraceUtility
        /// belong to the logging call. full_message is added only when a stack trace was captured.
        /// </summary>
        private GelfMessage GetLogMessage(UnityEngine.LogType type, string message)
        {
            GelfMessage logMessage = new GelfMessage
            {
                { "version", "1.1" },
                { "timestamp", GetTimestamp() },
                { "short_message", message },
                { "environment", _environment },
                { "deviceId", _deviceData.DeviceId },
                { "sessionStartTime", _sessionStartTime },
                { "deviceModel", _deviceData.DeviceModel },
                { "bundleVersion", _bundleVersionName },
                { "level", _logTypeMapping[type] }
            };

            string stacktrace = StackTraceUtility.ExtractStackTrace();
            if (!string.IsNullOrEmpty(stacktrace))
            {
                logMessage.Add("full_message", stacktrace);
            }

            return logMessage;
        }

        private void Enqueue(GelfMessage gelfMessage)
        {
            lock (_lock)
            {
                if (_queue.Count >= MaxQueueSize)
                {
                    ++_skipCount;
                    return;
                }

                // After drops, a warning such as "There was skipped 3 log messages" is queued
                // first, so the gap is reported in order before the new message.
                if (_skipCount > 0)
                {
                    var skipMessage = "There was skipped " + _skipCount + " log messages";
                    _queue.Enqueue(GetLogMessage(UnityEngine.LogType.Warning, skipMessage));
                    _skipCount = 0;
                }

                _queue.Enqueue(gelfMessage);
            }
        }

        private bool TryDequeue(out GelfMessage item)
        {
            lock (_lock)
            {
                if (_queue.Count > 0)
                {
                    item = _queue.Dequeue();
                    return true;
                }

                item = null;
                return false;
            }
        }

        /// <summary>
        /// Polls every 10 ms while the queue is empty. A failure while serializing, connecting or
        /// writing is swallowed, and that message, already dequeued, is lost. The next message
        /// opens a fresh connection if the client reports itself disconnected.
        /// </summary>
        private void PumpQueue()
        {
            while (true)
            {
                GelfMessage message;
                if (TryDequeue(out message))
                {
                    try
                    {
                        string json = JsonConvert.SerializeObject(message, Formatting.None);
                        StreamWriter stream = GetStream();
                        stream.Write(json);
                        // The null byte marks the end of each message, as GELF over TCP expects.
                        stream.Write('\0');
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Opens a new client when there is none or the current one reports disconnected; AutoFlush
        /// flushes each Write to the network stream.
        /// </summary>
        private StreamWriter GetStream()
        {
            if ((_stream == null) || (_client == null) || (_client.Connected == false))
            {
                _client =
                    new TcpClient
                    {
                        LingerState = new LingerOption(true, 10),
                        NoDelay = true,
                        SendTimeout = 1000
                    };

                _client.Connect(_host, _port);
                _stream =
                    new StreamWriter(_client.GetStream())
                    {
                        AutoFlush = true
                    };
                return _stream;
            }

            return _stream;
        }

        /// <summary>
        /// Seconds since the Unix epoch in UTC, with a fractional part.
        /// </summary>
        public static double GetTimestamp()
        {
            TimeSpan span = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
            return span.TotalSeconds;
        }

        private class GelfMessage : Dictionary<string, object>
        {
            public GelfMessage()
                : base(11)
            {
            }
        }
    }
}
