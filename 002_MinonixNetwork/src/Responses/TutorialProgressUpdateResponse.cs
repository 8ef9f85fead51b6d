/*
 * Carries no data; only the TutorialProgressUpdate event code is sent.
 */
namespace Minonix.Network.Responses
{
	public class TutorialProgressUpdateResponse : ResponseBase
	{
		public override int Event
		{
			get { return Events.TutorialProgressUpdate; }
		}
	}
}
