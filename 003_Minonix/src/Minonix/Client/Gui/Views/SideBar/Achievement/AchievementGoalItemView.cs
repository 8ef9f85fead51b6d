/*
 * Displays one achievement as a sidebar row on top of BaseGoalItem's layout. Init stores the
 * achievement, fills the text and icons, hides the progress counters, and picks the row's state
 * from App.UserInfo.CompletedAchievements. A claim plays any reward animation, marks the row
 * collected, and sends the achievement id through the collect signal handed down by the collection
 * view.
 */
namespace Minonix.Client.Gui.Views.SideBar.Achievement
{
    using Animation;
    using Minonix.Client.Common.Models;
    using Minonix.Client.Core;
    using Minonix.Common.Types;
    using strange.extensions.signal.impl;
    using UnityEngine;

    /// <summary>
    /// Container for achievement.
    /// </summary>
    public class AchievementGoalItemView : BaseGoalItem
    {
        [field: HideInInspector]
        public HeroesAchievement Achieve { get; private set; }

        private Signal<string, int> _onRewardCollectClick;

        /// <summary>
        /// The first non-null signal is kept and later ones are ignored; the collection view
        /// assigns it right after Init.
        /// </summary>
        internal Signal<string, int> OnRewardCollectClick
        {
            get { return _onRewardCollectClick; }
            set { _onRewardCollectClick = _onRewardCollectClick ?? value; }
        }

        /// <summary>
        /// Init achievement item.
        /// </summary>
        /// <param name="achieve">Achievement container.</param>
        public void Init(HeroesAchievement achieve)
        {
            Achieve = achieve;

            _sidebarGoalItemViewSettings.DescriptionText.UpdateValue("achievement_" + Achieve.Id);
            
            // This must run before the state methods below, because SwitchContentActivity writes
            // RewardCount into the button and collected labels.
            SetRewardIcon();
            SetTaskIcon();

            _sidebarGoalItemViewSettings.DoneTaskCount.gameObject.SetActive(false);
            _sidebarGoalItemViewSettings.Delimetr.gameObject.SetActive(false);
            _sidebarGoalItemViewSettings.TaskCount.gameObject.SetActive(false);

            // A matching entry with Completed status makes the reward claimable, and any other
            // status for that id shows the row as collected. With no matching entry the row stays
            // in progress and the button handler is detached.
            foreach (var doneAchieve in App.UserInfo.CompletedAchievements)
            {
                if (Achieve.Id != doneAchieve.Key)
                    continue;

                if (doneAchieve.Value == GoalStatusType.Completed)
                {
                    EnableCollectBtn();
                }
                else
                {
                    SetCollectedState();
                }
                return;
            }

            DisableCollectBtn();
        }

        /// <summary>
        /// This works like the base version but reads Achieve instead of Goal, which this class
        /// never sets, and it has no Xp case. The checks run in the order units, spells, coins,
        /// gems. For example, 3 units plus 50 coins show the guard icon with count 3 and no
        /// animation, since only the coin and gem branches set RewardAnimationType.
        /// </summary>
        protected override void SetRewardIcon()
        {
            if (Achieve.Units != null && Achieve.Units.Count > 0)
            {
                _sidebarGoalItemViewSettings.RewardIcon.SetSprite("icon_guard");
                RewardCount = Achieve.Units.Count;
                return;
            }
            if (Achieve.Spells != null && Achieve.Spells.Count > 0)
            {
                _sidebarGoalItemViewSettings.RewardIcon.SetSprite("icon_deck");
                RewardCount = Achieve.Spells.Count;
                return;
            }
            if (Achieve.Coins > 0)
            {
                _sidebarGoalItemViewSettings.RewardIcon.SetSprite("icon_coin_single");
                RewardCount = Achieve.Coins;
                RewardAnimationType = RewardAnimation.CoinType;
                return;
            }
            if (Achieve.Gems > 0)
            {
                _sidebarGoalItemViewSettings.RewardIcon.SetSprite("icon_cristal");
                RewardCount = Achieve.Gems;
                RewardAnimationType = RewardAnimation.GemType;
            }
        }

        protected override void SetTaskIcon()
        {
            // The icon comes from the difficulty, so the base GetTaskIconName, which reads Goal,
            // is not used. Other difficulty values leave the sprite unchanged.
            switch (Achieve.Difficulty)
            {
                case DifficultyType.Bronze:
                    _sidebarGoalItemViewSettings.TaskIcon.SetSprite("ach_bronze");
                    break;
                case DifficultyType.Silver:
                    _sidebarGoalItemViewSettings.TaskIcon.SetSprite("ach_silver");
                    break;
                case DifficultyType.Gold:
                    _sidebarGoalItemViewSettings.TaskIcon.SetSprite("ach_gold");
                    break;
            }
        }

        /// <summary>
        /// This is the base version without the progress counters, which Init has already hidden
        /// and which stay hidden in every state.
        /// </summary>
        protected override void SwitchContentActivity(bool flag)
        {
            _sidebarGoalItemViewSettings.CollectButton.gameObject.SetActive(!flag);
            _sidebarGoalItemViewSettings.RewardMainIcon.gameObject.SetActive(!flag);

            _sidebarGoalItemViewSettings.CollectedRewardInfo.gameObject.SetActive(flag);
            _sidebarGoalItemViewSettings.TaskIcon.gameObject.SetActive(flag);

            _sidebarGoalItemViewSettings.CollectBtnText.text = RewardCount.ToString();
            _sidebarGoalItemViewSettings.RewardCompleteText.text = RewardCount.ToString();
        }

        protected override void CollectButtonClickHandler()
        {
            // The row turns collected and the signal fires only after any reward animation ends;
            // AchievementScreenMediator ignores the empty first argument.
            PlayAnimation(() =>
            {
                SetCollectedState();
                OnRewardCollectClick.Dispatch(string.Empty, Achieve.Id);
            });
        }
    }
}
