/*
 * Builds the rewards info list from the world boss settings. It adds one row per attack reward and
 * marks the chest that the player's best damage so far earns.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Popups.BossRewardsInfo
{
    using System.Collections.Generic;
    using Client.Common.Models.GameEvents.WorldBoss;
    using Client.Core;
    using Client.Gui.Services;
    using UnityEngine;

    public class BossRewardsInfoPopup : HeroesPopup<IValueObject>
    {
        [SerializeField]
        private BossRewardsInfoListView _bossRewardsInfoListView;

        [Inject]
        public IApp App { get; set; }

        protected override void Init()
        {
            var infoDatas = new List<BossRewardsInfo>();

            List<AttackReward> attackRewards = App.WorldBossInfo.BossSettings.AttackRewards;
            // Computed once for all rows. A max damage of 0 or less gives null, so no chest
            // matches and no best mark is shown.
            string chestId = App.WorldBossInfo.BossInfo.MaxDamage <= 0 ? null : App.WorldBossInfo.BossSettings.GetAttackChestId(App.WorldBossInfo.BossInfo.MaxDamage);    
            // Rows keep the order of the settings list. Each row shares the same BestChestId, so
            // the mark lands on whichever row's composite chest id equals it.
            for (int i = 0; i < attackRewards.Count; i++)
            {
                infoDatas.Add(new BossRewardsInfo()
                {
                    Chests = attackRewards[i].Chests,
                    Id = attackRewards[i].Id,
                    Identifier = attackRewards[i].Identifier,
                    BestChestId = chestId
                });
            }
            _bossRewardsInfoListView.InitializeList(infoDatas);
        }
    }
}
