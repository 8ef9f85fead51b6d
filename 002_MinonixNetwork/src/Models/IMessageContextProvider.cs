/*
 * Converts raw message bytes into a message context and back, either from a context or from its
 * separate fields.
 */
namespace Minonix.Network.Models
{
	public interface IMessageContextProvider
	{
		IMessageContext GetContext(byte[] message);
		byte[] GetData(IMessageContext context);
		byte[] GetData(int eventId, int correlationId, byte[] message, int status = 0);
	}
}
