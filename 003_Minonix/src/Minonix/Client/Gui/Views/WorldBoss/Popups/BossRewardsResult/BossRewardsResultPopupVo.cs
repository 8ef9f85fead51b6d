/*
 * Input for the damage breakdown popup. Damages gives row order, and TotalDamge is the denominator
 * for each row's share.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Popups.BossRewardsResult
{
    using System.Collections.Generic;
    using Services;

    public class BossRewardsResultPopupVo : IValueObject
    {
        public string Name { get; set; }

        public bool IsDebug { get; set; }
        public List<BossRewardsResultDamage> Damages { get; set; }
        
        /// <summary>
        /// Divides every row's damage when computing its percent of the total.
        /// </summary>
        public int  TotalDamge { get; set; }
    }
    
    /// <summary>
    /// Pairs a spell id with an integer damage value. Both properties are settable after
    /// construction.
    /// </summary>
    public class BossRewardsResultSpellDamage
    {
        public BossRewardsResultSpellDamage(Motor.Shared.ObjectId spellId, int damage)
        {
            SpellId = spellId;
            Damage = damage;
        }

        public Motor.Shared.ObjectId SpellId { get; set; }
        
        public int Damage { get; set; }
    }
}
