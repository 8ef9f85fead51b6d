/*
 * Frames messages as a fixed 12-byte header followed by the payload. The header holds three 4-byte
 * integers in this order: event id, correlation id, status. GetContext splits a frame into these
 * parts and GetData builds one, so any change to the layout must be made in both.
 */
using System;

namespace Minonix.Network.Models
{
	public class MessageContextProvider : IMessageContextProvider
	{
		public IMessageContext GetContext(byte[] message)
		{
			try
			{
				var context = new MessageContext();

				var buf = new byte[sizeof(int)];

				// Each integer is read in BitConverter's machine byte order, the same order
				// GetBytes uses in GetData, so frames round-trip on the same platform.
				Buffer.BlockCopy(message, 0, buf, 0, 4);
				context.EventId = BitConverter.ToInt32(buf, 0);

				Buffer.BlockCopy(message, 4, buf, 0, 4);
				context.CorrelationId = BitConverter.ToInt32(buf, 0);

				Buffer.BlockCopy(message, 8, buf, 0, 4);
				context.Status = BitConverter.ToInt32(buf, 0);

				// A frame of exactly 12 bytes gives an empty payload; a shorter or null frame
				// makes the allocation or the copy throw.
				context.Data = new byte[message.Length - 12];
				Buffer.BlockCopy(message, 12, context.Data, 0, message.Length - 12);

				return context;
			}
			catch (Exception exception)
			{
				// Any such failure reaches the caller as MessageContextProviderException.
				throw new MessageContextProviderException(exception.Message, exception.InnerException);
			}
		}

		public byte[] GetData(IMessageContext context)
		{
			return GetData(context.EventId, context.CorrelationId, context.Data, context.Status);
		}

		public byte[] GetData(int eventId, int correlationId, byte[] message, int status = 0)
		{
			// Example: a 3-byte payload gives a 15-byte frame with the payload at offsets 12 to
			// 14; a null payload gives only the 12-byte header.
			var data = new byte[(message == null ? 0 : message.Length) + sizeof(int) * 3];
			Buffer.BlockCopy(BitConverter.GetBytes(eventId), 0, data, 0, 4);
			Buffer.BlockCopy(BitConverter.GetBytes(correlationId), 0, data, 4, 4);
			Buffer.BlockCopy(BitConverter.GetBytes(status), 0, data, 8, 4);
			if (message != null)
			{
				Buffer.BlockCopy(message, 0, data, 12, message.Length);
			}
			return data;
		}
	}
}
