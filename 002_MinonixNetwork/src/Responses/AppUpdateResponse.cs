/*
 * Carries no data; only the AppUpdate event code is sent.
 */
namespace Minonix.Network.Responses
{
	public class AppUpdateResponse : ResponseBase
	{
		public override int Event
		{
			get { return Events.AppUpdate; }
		}
	}
}
