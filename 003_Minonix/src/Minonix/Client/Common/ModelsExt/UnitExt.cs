using Minonix.Client.Common.Models;
using Motor.Model.Settings;

namespace Minonix.Client.Common.ModelsExt
{
    /// <summary>
    /// Level and evolve limits of the player's cards. Evolve indexes are 1-based, so the last
    /// evolve is the one equal to the evolve count.
    /// </summary>
    public static class UnitExt
    {
        /// <summary>
        /// Level cap of the rarity (its number in the base weights settings).
        /// </summary>
        public static int GetMaxLevel(this GameUnit unit, int rarity, IBaseWeightsSettings baseWeightsSettings)
        {
            return baseWeightsSettings.GetRarity(rarity).MaxLvl;
        }

        public static bool IsMaxLevel(this GameUnit unit, IBaseWeightsSettings baseWeightsSettings)
        {
            return unit.Level >= unit.GetMaxLevel(unit.CurrentEvolve.Rarity, baseWeightsSettings);
        }

        public static bool IsMaxEvolve(this GameUnit unit)
        {
            return unit.EvolveIndex >= unit.Evolves.Count;
        }
    }
}
