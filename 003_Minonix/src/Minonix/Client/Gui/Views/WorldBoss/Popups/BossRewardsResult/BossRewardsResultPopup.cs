/*
 * Turns the popup data's damage list into breakdown rows. Each row gets a position from list
 * order, a percent of total damage and a bar percent relative to the first entry. It is matched to
 * the user's spell or unit by id, and the rows are handed to the pooled list.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Popups.BossRewardsResult
{
    using System.Collections.Generic;
    using Common;
    using Client.Core;
    using Gui.Services;
    using JetBrains.Annotations;
    using UnityEngine;

    public class BossRewardsResultPopup : HeroesPopup<BossRewardsResultPopupVo>
    {
        [SerializeField]
        [UsedImplicitly]
        private BossRewardsResultList _bossRewardsResultList;
        
        [Inject]
        public IApp App { get; set; }
        
        protected override void Init()
        {
            var bestResults = new List<BossRewardsResultValue>();
            // The first entry's damage is the 100% reference for every bar.
            float maxDamage = Data.Damages[0].Damage;

            for (int i = 0; i < Data.Damages.Count; i++)
            {
                // Share of total, rounded up, with zero or less raised to 1. For example, 250 of
                // 1000 gives 25, and 3 of 1000 gives 1.
                int damage = Mathf.CeilToInt(Data.Damages[i].Damage * 100 / Data.TotalDamge);
                var dataValue = new BossRewardsResultValue
                {
                    Position = i + 1,
                    Percent = Mathf.CeilToInt(Data.Damages[i].Damage* 100 / maxDamage),
                    Damage = damage <= 0 ? 1 : damage
                };

                // Uses dictionary indexers, so every id must be present in the user's spells or
                // units.
                if (Data.Damages[i].IsSpell)
                {               
                    dataValue.GameSpell = App.UserInfo.Spells[Data.Damages[i].Id];
                }
                else
                {
                    dataValue.GameUnit = App.UserInfo.Units[Data.Damages[i].Id];
                }
                bestResults.Add(dataValue);
            }
                        
            _bossRewardsResultList.InitializeList(bestResults);   
        }
    }
}
