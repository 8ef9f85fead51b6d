/*
 * Statistic event that adds currency, an integer amount, and item and card details.
 */
namespace Minonix.Client.Statistics.Events
{
	public interface IBusinessEvent : IStatisticEvent
	{
		string Currency { get; }

		int Amount { get; }

		string ItemType { get; }

		string ItemId { get; }

		string CardType { get; }
	}
}
