/*
 * Copies the daily reward data carried by a tutorial-completion response into the shared
 * Rewards.DailyReward slot. It builds a fresh DailyReward from the coins, gems, current day and
 * reward items.
 */
using Minonix.Client.Gui.Core;
using Minonix.Client.Network;
using Minonix.Network.Responses;

namespace Assets.Scripts.Network.Handlers
{
    public class CompleteTutorialHandler : BaseHandler<CompleteTutorialResponse>
    {
        protected override void Process(CompleteTutorialResponse responce)
        {
            // A null response, or one without reward data, leaves the stored daily reward
            // untouched.
            if (responce != null && responce.DailyRewardResponse != null)
            {
                Rewards.DailyReward = new DailyReward
                {
                    UserCoins = responce.DailyRewardResponse.UserCoins,
                    UserGems = responce.DailyRewardResponse.UserGems,
                    CurrentDay = responce.DailyRewardResponse.CurrentDay,
                    DailyRewardItems = responce.DailyRewardResponse.DailyRewardItems
                };
            }
        }
    }
}
