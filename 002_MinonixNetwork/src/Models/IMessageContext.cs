/*
 * Read-only view of one decoded message: its three header integers and its payload bytes.
 */
namespace Minonix.Network.Models
{
	public interface IMessageContext
	{
		int EventId { get; }
		int Status { get; }
		int CorrelationId { get; }
		byte[] Data { get; }
	}
}
