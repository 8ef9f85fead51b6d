/*
 * Declares two empty messages, one for the TryKickPush code and one for the TryKick code.
 */
namespace Minonix.Network.Responses
{
	public class TryKickPushResponse : ResponseBase
	{
		public override int Event
		{
			get { return Events.TryKickPush; }
		}
	}

	public class TryKickResponse : ResponseBase
	{
		public override int Event
		{
			get { return Events.TryKick; }
		}
	}
}
