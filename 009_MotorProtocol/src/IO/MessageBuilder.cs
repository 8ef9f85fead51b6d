/*
 * Splits a byte stream into framed messages, each a 12-byte header followed by a body whose length
 * the header gives. Bytes are gathered in one fixed buffer across Build calls, so a frame may
 * arrive in any number of pieces. Once a frame is whole, its body is exposed through the reusable
 * message stream and MessageFactory turns it into a message keyed by the header's id.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Motor.Protocol.Messages;

namespace Motor.Protocol.IO
{
	public class MessageBuilder : IDisposable
	{
		private const int HeaderLength = 12;

		private readonly BufferMessageStream _messageStream;
		private readonly byte[] _buffer;
		/// <summary>
		/// Bytes of the current frame held in _buffer, header included; together with
		/// _isHeaderReceived it carries a partial frame over to the next Build call.
		/// </summary>
		private int _currentPosition;

		private bool _isHeaderReceived;
		private MessageHeader _header;

		public MessageBuilder(int bufferSize)
		{
			this._messageStream = new BufferMessageStream();
			this._buffer = new byte[bufferSize];
			this._currentPosition = 0;
			this._isHeaderReceived = false;
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Being an iterator, nothing runs, not even the length check, until the result is
		/// enumerated; each complete frame yields one MessageData.
		/// </summary>
		public IEnumerable<MessageData> Build(byte[] data, int offset, int length)
		{
			if (length > this._buffer.Length)
			{
				throw new ArgumentOutOfRangeException("length");
			}

			while (length > 0)
			{
				if (!this._isHeaderReceived)
				{
					// Takes only what is still needed to finish the header, leaving body bytes for
					// the branch below.
					var readCount = Math.Min(HeaderLength - this._currentPosition, length);

					Buffer.BlockCopy(data, offset, this._buffer, this._currentPosition, readCount);

					this._currentPosition += readCount;
					length -= readCount;
					offset += readCount;

					if (this._currentPosition >= HeaderLength)
					{
						this._header = MessageHeader.Read(new ArraySegment<byte>(
							this._buffer, 0, HeaderLength));

						// With bufferSize 1024, MessageLength must lie in 0..1012 so header plus
						// body fits in _buffer.
						if (this._header.MessageLength < 0 ||
							this._header.MessageLength > this._buffer.Length - HeaderLength)
						{
							this._currentPosition = 0;
							throw new InvalidDataException("Invalid input message length.");
						}

						this._isHeaderReceived = true;
					}
				}

				if (this._isHeaderReceived)
				{
					if (length > 0)
					{
						var maxReadCount = this._header.MessageLength +
							HeaderLength - this._currentPosition;

						var readCount = Math.Min(length, maxReadCount);

						Buffer.BlockCopy(data, offset, this._buffer, this._currentPosition, readCount);

						this._currentPosition += readCount;
						length -= readCount;
						offset += readCount;
					}

					// A zero-length body completes here right after the header, with no further
					// input.
					if (this._currentPosition == this._header.MessageLength + HeaderLength)
					{
						this._messageStream.SetBuffer(
							this._buffer, HeaderLength, this._header.MessageLength);

						var message = MessageFactory.CreateMessage(
							this._header.MessageId, this._messageStream);

						// Reset before the null check so an unknown message id still leaves the
						// builder ready for the next frame.
						this._currentPosition = 0;
						this._isHeaderReceived = false;

						if (message == null)
						{
							throw new InvalidDataException("Invalid input message.");
						}

						yield return new MessageData(this._header, message);
					}
				}
			}
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				this._messageStream.Dispose();
			}
		}
	}
}
