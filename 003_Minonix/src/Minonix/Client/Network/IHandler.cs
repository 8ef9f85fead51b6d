/*
 * Message handler contract with overloads for object and string messages.
 */
namespace Minonix.Client.Network
{
	public interface IHandler
	{
		void Handle(object message);

		void Handle(string message);
	}
}
