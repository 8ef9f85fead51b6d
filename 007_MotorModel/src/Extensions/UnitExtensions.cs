using Motor.Model.Settings;

namespace Motor.Model.Extensions
{
    /// <summary>
    /// Unit stat formulas built on the base weights and the element factors.
    /// </summary>
    public static class UnitExtensions
    {
        /// <summary>
        /// Each stat is (base + modifier * (level - 1)) scaled by the evolve's weight and the
        /// element's factor, both in percent: HpBase 100, HpModifier 10, HpWeight 150 and element
        /// Hp 100 give 195 at level 4. evolve is the 1-based evolve order.
        /// </summary>
        public static Stats GetStatsForLevel(this IUnit unit, int evolve, int level, IBaseWeightsSettings weights, IFactorsSettings factors)
        {
            var unitEvolve = unit.GetEvolve(evolve);
            var element = factors.GetElement(unit.Element);
            return new Stats
            {
                Hp = Scale(weights.HpBase, weights.HpModifier, level, unitEvolve.HpWeight, element.Hp),
                Atk = Scale(weights.DamageBase, weights.DamageModifier, level, unitEvolve.AtkWeight, element.Atk),
                Rvv = Scale(weights.ReviveBase, weights.ReviveModifier, level, unitEvolve.RvvWeight, element.Rvv)
            };
        }

        private static int Scale(int baseValue, int modifier, int level, int weight, int factor)
        {
            return (int)((long)(baseValue + modifier * (level - 1)) * weight * factor / 10000);
        }
    }
}
