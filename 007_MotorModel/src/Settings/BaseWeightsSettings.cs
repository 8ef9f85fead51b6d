/*
 * Holds a cost, base, modifier and note text for each of HP, damage and revive, plus the rarity
 * table. GetRarity searches that table linearly by number.
 */
using System.Collections.Generic;
using System.Linq;

namespace Motor.Model.Settings
{
    public class BaseWeightsSettings : IBaseWeightsSettings
    {
        public int HpCost { get; set; }
        public int HpBase { get; set; }
        public string HpComment { get; set; }
        public int HpModifier { get; set; }

        public int DamageCost { get; set; }
        public int DamageBase { get; set; }
        public string DamageComment { get; set; }
        public int DamageModifier { get; set; }

        public int ReviveCost { get; set; }
        public int ReviveBase { get; set; }
        public string ReviveComment { get; set; }
        public int ReviveModifier { get; set; }

        public List<Rarity> Rarities { get; set; }

        public IRarity GetRarity(int order)
        {
            // Returns the first rarity whose Number matches, or null when none does; any later
            // duplicates are ignored. A null Rarities list throws.
            return Rarities.FirstOrDefault(x => x.Number == order);
        }
    }
}
