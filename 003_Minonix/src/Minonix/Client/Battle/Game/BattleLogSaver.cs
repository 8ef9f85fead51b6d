/*
 * Records a battle log by listening to network message logs and to battle random seed and value
 * events from the moment of construction. Each entry is appended to an in-memory buffer, the whole
 * buffer is rewritten to a file named with the UTC time, and the entry is echoed as a Unity
 * warning. Dispose unsubscribes from all three events.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Motor.Protocol.Messages;
using Newtonsoft.Json;
using System.IO;
using System.Text;
using UnityEngine;

namespace Minonix.Client.Battle.Game
{
    public class BattleLogSaver : IDisposable
    {
        private const string LogPath = @"D:\Log\Battle";

        private FileInfo _fileInfo;

        private StringBuilder _stringBuilder;
        private int _randomCount;

        public BattleLogSaver()
        {
            NetworkManager.Instance.MessageLogEvent += OnMessageLogEvent;
            BattleRandom.Instance.ValueGeneratedEvent += InstanceOnValueGeneratedEvent;
            BattleRandom.Instance.InitializeSeedEvent += InstanceOnInitializeSeedEvent;

            // The last segment of the fixed path becomes the file-name prefix, followed by the UTC
            // creation time in -yyyy-MM-dd-HH-mm-ss form.
            _fileInfo = new FileInfo(LogPath + DateTime.UtcNow.ToString("-yyyy-MM-dd-HH-mm-ss") + ".txt");

            _stringBuilder = new StringBuilder();
        }

        private void InstanceOnInitializeSeedEvent(int i)
        {
            LogMessage("Initialize seed = " + i);
        }

        private void InstanceOnValueGeneratedEvent(int i)
        {
            // Generated values are numbered from 0 in the order they arrive.
            LogMessage(_randomCount + " Random = " + i);
            _randomCount++;
        }

        public void Dispose()
        {
            NetworkManager.Instance.MessageLogEvent -= OnMessageLogEvent;
            BattleRandom.Instance.ValueGeneratedEvent -= InstanceOnValueGeneratedEvent;
            BattleRandom.Instance.InitializeSeedEvent -= InstanceOnInitializeSeedEvent;
        }

        private void LogMessage(string message)
        {
            _stringBuilder.AppendLine(message);

            try
            {
                Directory.CreateDirectory(_fileInfo.DirectoryName);
                // The file is rewritten in full on every message, so each write grows with the
                // log's length.
                File.WriteAllText(_fileInfo.FullName, _stringBuilder.ToString());
            }
            catch (IOException)
            {
            }

            // The warning is logged even when the file write fails.
            Debug.LogWarning(message);
        }

        private void OnMessageLogEvent(string title, IMessage message)
        {
            LogMessage(title + JsonConvert.SerializeObject(message));
        }
    }
}
