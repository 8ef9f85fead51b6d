/*
 * Read-write contract giving the Gems and Coins amounts for one Day.
 */
namespace Minonix.Common.Interfaces
{
	public interface IDailyRewardItem
	{
		int Day
		{
			get;
			set;
		}

		int Gems
		{
			get;
			set;
		}

		int Coins
		{
			get;
			set;
		}
	}
}
