/*
 * Carries a single IsAllowed flag under the ConcurrentConnectionPush code.
 */
namespace Minonix.Network.Responses
{
	public class ConcurrentConnectionPushResponse : ResponseBase
	{
		public override int Event
		{
			get { return Events.ConcurrentConnectionPush; }
		}

		public bool IsAllowed { get; set; }
	}
}
