/*
 * Defines tunable game-rule settings: GameSettings holds match bonuses, a colour-relation
 * multiplier, energy recharge time, healing stone chance, the first campaign id, per-count match
 * coefficients and enabled platforms. StoneChances is a separate set of five per-stone integers
 * that GameSettings itself does not reference.
 */
using System.Collections.Generic;
using Minonix.Common.Types;
using Minonix.Common.Models.Settings;
using System.ComponentModel;

namespace Minonix.Common.Models.Settings
{
    public class StoneChances
    {
        public int FireStone { get; set; }

        public int AirStone { get; set; }

        public int EarthStone { get; set; }

        public int WaterStone { get; set; }

        public int HealingStone { get; set; }
    }

    public class GameSettings
    {
        /// <summary>
        /// Both lists start empty, so callers can add to them without null checks;
        /// EnergyRechargeTime, HealingStoneChance and FirstCampaignId are left at 0.
        /// </summary>
        public GameSettings()
        {
            HealingMatchBonus = 25;
            EnergyMatchBonus = 25;
            ColorRelationMultiplier = 50;
            StonesMatchCoefficients = new List<StonesMatchCoefficient>();
            EnabledPlatforms = new List<PlatformType>();
        }

        #region Game Rules

        /// <summary>
        /// The label counts spheres past the third, so with the default of 25 a four-sphere match
        /// earns one such bonus.
        /// </summary>
        [DisplayName("Energy bonus for match each sphere more than 3rd in percents")]
        public int EnergyMatchBonus { get; set; }
        
        [DisplayName("Energy bonus for match healing sphere more than 3rd in percents")]
        public int HealingMatchBonus { get; set; }
        
        [DisplayName("Attack multiplier for color relations in percents")]
        public int ColorRelationMultiplier { get; set; }

        [DisplayName("Recharge Time for 1 Energy (Seconds)")]
        public int EnergyRechargeTime { get; set; }

        [DisplayName("Healing stone chance")]
        public int HealingStoneChance { get; set; }

        public int FirstCampaignId { get; set; }

        public List<StonesMatchCoefficient> StonesMatchCoefficients { get; set; }

        public List<PlatformType> EnabledPlatforms { get; set; }

        #endregion
    }

    public class StonesMatchCoefficient
    {
        public int StonesCount { get; set; }

        public int Damage { get; set; }

        public int Heal { get; set; }

    }
}
