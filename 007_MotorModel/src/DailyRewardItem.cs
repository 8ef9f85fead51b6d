/*
 * Holds the gems, coins and dust paid out on a given day number.
 */
namespace Motor.Model
{
    public class DailyRewardItem
    {
        public int Day { get; set; }
        public int Gems { get; set; }
        public int Coins { get; set; }
        public int Dust { get; set; }
    }
}
