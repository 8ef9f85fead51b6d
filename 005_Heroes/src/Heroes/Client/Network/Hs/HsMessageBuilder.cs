using System;
using System.Collections.Generic;
using System.IO;

#if !SILVERLIGHT
using Ionic.Zlib;
#endif

namespace Heroes.Client.Network.Hs
{
    public sealed class HsMessageBuilder : IDisposable
    {
        private const byte HDR_MAGIC = 0x06;
        private const byte HDR_COMPRESSED = 0x01;
        private const byte HDR_ENCRYPTED = 0x02;
        private const int MessageHeaderSize = sizeof(byte) + sizeof(byte) + sizeof(short) + sizeof(int);

        private readonly HsConfig _config;
        private readonly int CompressionThreshold = 1024;

        private byte[] _key;
        internal byte[] PingMessage;
        private readonly byte[] _buffer;
        
        private int _currentPosition;
        private int _messageSize;
        private bool _headerReceived;
        private byte[] _messageData;
        private byte _messageOptions;

        public HsMessageBuilder(HsConfig config)
        {
            _config = config;
            _buffer = new byte[_config.ReceiveBufferSize];
            _currentPosition = 0;
            _headerReceived = false;
            Initialize();
        }

        public byte[] Build(int pluginId, byte[] message)
        {
            byte options = 0;

            if (_config.Compression && message.Length >= CompressionThreshold)
            {
                options |= HDR_COMPRESSED;
                message = ZlibStream.CompressBuffer(message);
            }

            if (_config.Encryption)
            {
                options |= HDR_ENCRYPTED;
                message = HsEncryptor.EncryptMessage(_key, message);
            }

            var bytes = new List<byte>
            {
                HDR_MAGIC,
                options,
                Convert.ToByte(pluginId),
                Convert.ToByte(pluginId)
            };

            byte[] length = BitConverter.GetBytes(message.Length);
            Array.Reverse(length);

            bytes.AddRange(length);
            bytes.AddRange(message);
            
            return bytes.ToArray();
        }

        public IEnumerable<byte[]> Read(byte[] data, int offset, int length)
        {
            if (length > _buffer.Length) throw new ArgumentOutOfRangeException("length");
            
            do
            {
                if (!_headerReceived)
                {
                    var remainingHeaderSize = MessageHeaderSize - _currentPosition;
                    int read = Math.Min(remainingHeaderSize, length);

                    Buffer.BlockCopy(data, offset, _buffer, _currentPosition, read);
                    if (read >= MessageHeaderSize)
                    {
                        if (data[offset] != HDR_MAGIC) throw new InvalidDataException("Invalid message header");

                        _messageOptions = data[offset + 1];
                        var messageLength = new byte[sizeof(int)]; // Only supporting 32-bit size messages right now
                        Buffer.BlockCopy(data, offset + 4, messageLength, 0, messageLength.Length);
                        Array.Reverse(messageLength);
                        _messageSize = BitConverter.ToInt32(messageLength, 0);
                        if (_messageSize < 0) throw new InvalidDataException("Invalid message length");
                        _messageData = new byte[Math.Min(_messageSize, _buffer.Length)];

                        _headerReceived = true;
                    }

                    length -= read;
                    offset += read;
                }

                if (_headerReceived)
                {
                    if (length > 0)
                    {
                        var remaining = _messageSize - _currentPosition;
                        var read = Math.Min(length, remaining);

                        if (_currentPosition + read > _messageData.Length)
                        {
                            long grown = Math.Max((long)_messageData.Length * 2, (long)_currentPosition + read);
                            Array.Resize(ref _messageData, (int)Math.Min(_messageSize, grown));
                        }

                        Buffer.BlockCopy(data, offset, _messageData, _currentPosition, read);
                        _currentPosition += read;

                        length -= read;
                        offset += read;
                    }

                    if (_currentPosition == _messageSize)
                    {
                        _currentPosition = 0;
                        _headerReceived = false;

                        if (_messageSize != _messageData.Length) throw new ArgumentOutOfRangeException("length");

                        yield return ProcessMessage(_messageData);
                        _messageData = null;
                    }
                }
            } while (length > 0);
        }

        public void Dispose()
        {
            _messageData = null;
        }

        private void Initialize()
        {
            _key = Utilites.StringToHex(_config.Key);
            PingMessage = new byte[0];
        }

        private byte[] ProcessMessage(byte[] message)
        {
            if ((_messageOptions & HDR_ENCRYPTED) == HDR_ENCRYPTED)
            {
                message = HsEncryptor.DecryptMessage(_key, message);
            }

            if ((_messageOptions & HDR_COMPRESSED) == HDR_COMPRESSED)
            {
                var temp = new byte[message.Length - sizeof(int)];
                Buffer.BlockCopy(message, sizeof(int), temp, 0, temp.Length);
                message = ZlibStream.UncompressBuffer(temp);
            }

            return message;
        }
    }
}
