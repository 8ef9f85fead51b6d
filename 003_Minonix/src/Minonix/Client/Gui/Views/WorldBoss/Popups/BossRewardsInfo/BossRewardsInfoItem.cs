/*
 * Pooled scroll row that shows a league's rank sprite and fills a fixed set of chest slots from
 * the league's chest list.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Popups.BossRewardsInfo
{
    using Widgets.tk2d.ScrollView;
    using UnityEngine;
    using Motor.Model.Boss;

    public class BossRewardsInfoItem : BaseScrollViewPoolItem<BossRewardsInfo>
    {
        [SerializeField]
        private tk2dSprite _leagueSprite;

        [SerializeField]
        private BossRewardsInfoChest[] _bossRewardsInfoChests;

        public override void Initialize(BossRewardsInfo valueObject)
        {
            _leagueSprite.SetSprite("rank_" + valueObject.Identifier);
            // The loop runs over the slots placed on the prefab, not over the data, and slot i
            // takes chest i. The row's id is the league identifier, a dot and the chest
            // identifier, for example "L.C". Only a slot whose id equals BestChestId shows the
            // best mark.
            for (var i = 0; i < _bossRewardsInfoChests.Length; i++)
            {
                AttackRewardChest reward = valueObject.Chests[i];
                string attackChestId = valueObject.Identifier + "." + reward.Identifier;
                _bossRewardsInfoChests[i].Init(attackChestId, reward.MinDamage.ToString(), attackChestId == valueObject.BestChestId);
            }
        }
    }
}
