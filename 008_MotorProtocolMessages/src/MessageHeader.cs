/*
 * Fixed 12-byte frame header made of three 32-bit ints: length, message id and correlation id.
 * Read decodes them from a byte segment at offsets 0, 4 and 8, and WriteToStream emits them in the
 * same order, low byte first.
 */
using System;
using System.IO;

namespace Motor.Protocol.Messages
{
	public struct MessageHeader
	{
		public const int Size = 12;


		public int MessageLength;


		public int MessageId;


		public int CorrelationId;


		public static MessageHeader Empty
		{
			get { return new MessageHeader(); }
		}


		/// <summary>
		/// Needs at least 12 bytes from header.Offset; BitConverter uses host byte order, which
		/// matches WriteToStream's little-endian output on little-endian hosts.
		/// </summary>
		public static MessageHeader Read(ArraySegment<byte> header)
		{
			return new MessageHeader
			{
				MessageLength = BitConverter.ToInt32(header.Array, header.Offset),
				MessageId = BitConverter.ToInt32(header.Array, header.Offset + 4),
				CorrelationId = BitConverter.ToInt32(header.Array, header.Offset + 8)
			};
		}


		public void WriteToStream(Stream stream)
		{
			// Example: a MessageLength of 300 (0x12C) is written as the bytes 2C 01 00 00.
			stream.WriteByte((byte) MessageLength);
			stream.WriteByte((byte) (MessageLength >> 8));
			stream.WriteByte((byte) (MessageLength >> 16));
			stream.WriteByte((byte) (MessageLength >> 24));
			stream.WriteByte((byte) MessageId);
			stream.WriteByte((byte) (MessageId >> 8));
			stream.WriteByte((byte) (MessageId >> 16));
			stream.WriteByte((byte) (MessageId >> 24));
			stream.WriteByte((byte) CorrelationId);
			stream.WriteByte((byte) (CorrelationId >> 8));
			stream.WriteByte((byte) (CorrelationId >> 16));
			stream.WriteByte((byte) (CorrelationId >> 24));
		}
	}
}
