/*
 * Client copy of a per-rarity boss damage factor, holding the rarity with separate factors for
 * units and spells.
 */
namespace Minonix.Client.Common.Models.GameEvents.WorldBoss
{
    public class RarityDamageFactor
    {
        public RarityDamageFactor(Motor.Model.Boss.RarityDamageFactor rarityDamageFactor)
        {
            Rarity = rarityDamageFactor.Rarity;
            UnitFactor = rarityDamageFactor.UnitFactor;
            SpellFactor = rarityDamageFactor.SpellFactor;
        }

        public int Rarity { get; set; }
        public int UnitFactor { get; set; }
        public int SpellFactor { get; set; }
    }
}
