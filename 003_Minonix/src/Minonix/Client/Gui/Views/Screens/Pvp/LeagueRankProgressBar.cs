/*
 * Circular bar that places a score within its league by splitting the league's score range into
 * equal segments, one per bar item, and filling the item that contains the score. Reward cards are
 * shown first, then hidden for segments already passed or entirely when the best rank reached the
 * league top.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Widgets.ProgressBar;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Pvp
{
    public class LeagueRankProgressBar : CircleProgressBar<CircleProgressBarItem>
    {
        [SerializeField]
        private GameObject[] _rewardsCardGameObjects;

        public void SetProgress(HeroesPvpLeague userLeague, float rank, float maxRank)
        {
            SetActiveRewardsCards(true);

            // Example: MinScore 1000, MaxScore 1400 and 4 items give a cellRange of 400 and a
            // diveder of 100. A rank of 1250 gives a score of 250, which first fits at i=2 (max
            // 300), so the value is 250/300 ≈ 0.83 on item 2.
            var score = rank - userLeague.MinScore;
            var cellRange = (userLeague.MaxScore - userLeague.MinScore);
            var diveder = (float)cellRange / CircleProgressBarItems.Length;
            var itemIndex = 0;

            // The fill is the score over the cumulative segment top, not the share within one
            // segment. A score above cellRange matches no item, so the base bar is not set and
            // itemIndex stays 0.
            for (var i = 0; i < CircleProgressBarItems.Length; i++)
            {
                var maxValue = (i + 1) * diveder;
                if (score <= maxValue)
                {
                    var value = score / maxValue;
                    itemIndex = i;
                    base.SetProgress(value, itemIndex);
                    break;
                }
            }

            // A maxRank at or above MaxScore hides every card. A maxRank above MinScore hides the
            // cards before itemIndex (0 and 1 in the example). Otherwise every card stays shown.
            if (maxRank >= userLeague.MaxScore)
            {
                SetActiveRewardsCards(false);
            }
            else if (maxRank > userLeague.MinScore)
            {
                for (var i = 0; i < _rewardsCardGameObjects.Length; i++)
                {
                    if (i < itemIndex)
                    {
                        _rewardsCardGameObjects[i].SetActive(false);
                    }
                }
            }
        }

        private void SetActiveRewardsCards(bool active)
        {
            for (var i = 0; i < _rewardsCardGameObjects.Length; i++)
            {
                _rewardsCardGameObjects[i].SetActive(active);
            }
        }

        public GameObject LastRewardGameObject
        {
            get
            {
                // Returns the card just before the base class's ItemIndex, or null when that
                // position is outside the card array, for example null at ItemIndex 0.
                if (ItemIndex - 1 < 0 || ItemIndex - 1 >= _rewardsCardGameObjects.Length)
                {
                    return null;
                }

                return _rewardsCardGameObjects[ItemIndex - 1];
            }
        }
    }
}
