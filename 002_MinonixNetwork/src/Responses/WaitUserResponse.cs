/*
 * Carries no data; only the WaitUser event code is sent.
 */
namespace Minonix.Network.Responses
{
	public class WaitUserResponse : ResponseBase
	{
		public override int Event
		{
			get
			{
				return Events.WaitUser;
			}
		}
	}
}
