/*
 * Data holder for one day's reward of gems and coins, implementing IDailyRewardItem; the copying
 * constructor takes Day, Gems and Coins from any other implementation.
 */
using Minonix.Common.Interfaces;

namespace Minonix.Common.Models
{
    public class DailyRewardItemCl : IDailyRewardItem
    {
        public DailyRewardItemCl() { }

        public DailyRewardItemCl(IDailyRewardItem item)
        {
            Day = item.Day;
            Gems = item.Gems;
            Coins = item.Coins;
        }

        public int Day { get; set; }

        public int Gems { get; set; }

        public int Coins { get; set; }
    }
}
