/*
 * Carries two pairs of coin and gem counts, a current day and a list of reward items under the
 * DailyReward code.
 */
using System.Collections.Generic;
using Minonix.Common.Models;

namespace Minonix.Network.Responses
{
    public class DailyRewardResponse : ResponseBase
    {
        public override int Event { get { return Events.DailyReward; } }

        public int Coins { get; set; }
        public int Gems { get; set; }
        public int UserCoins { get; set; }
        public int UserGems { get; set; }
        public int CurrentDay { get; set; }
        public List<DailyRewardItemCl> DailyRewardItems { get; set; } 
    }
}
