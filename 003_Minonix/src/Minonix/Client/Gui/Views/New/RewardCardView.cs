/*
 * Scroll list entry that shows a reward as one sprite and a count; InitGemsReward sets both
 * directly from its arguments.
 */
using Minonix.Client.Gui.Animation;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.New
{
    public class RewardCardView : BaseScrollViewItem
    {
        /// <summary>
        /// Sprite ids for the reward image; InitGemsReward accepts any id, not just these.
        /// </summary>
        public const int GemsRewardSpriteId = 50;
        public const int DustRewardSpriteId = 49;
        public const int GoldRewardSpriteId = 52;

        [SerializeField]
        private Text _rewardText;
        [SerializeField]
        private tk2dSprite _rewardImage;

        public void InitGemsReward(int gemsCount, int spriteId)
        {
            _rewardImage.SetSprite(spriteId);
            _rewardText.text = gemsCount.ToString();
        }
    }
}
