/*
 * Wraps a full DailyRewardResponse inside the CompleteTutorial message.
 */
namespace Minonix.Network.Responses
{
	public class CompleteTutorialResponse : ResponseBase
	{
		public override int Event
		{
			get { return Events.CompleteTutorial; }
		}
		public DailyRewardResponse DailyRewardResponse { get; set; }
	}
}
