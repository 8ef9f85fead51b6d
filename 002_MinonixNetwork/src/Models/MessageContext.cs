/*
 * Mutable value-type IMessageContext whose properties are filled one by one while a frame is
 * decoded.
 */
namespace Minonix.Network.Models
{
	public struct MessageContext : IMessageContext
	{
		public int EventId { get; set; }
		public int Status { get; set; }
		public int CorrelationId { get; set; }
		public byte[] Data { get; set; }
	}
}
