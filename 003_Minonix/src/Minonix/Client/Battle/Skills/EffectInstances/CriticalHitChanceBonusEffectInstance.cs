/*
 * Adds a signed critical-hit-chance bonus to one unit and takes it back on removal.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances
{
    using Minonix.Common.Types;

    internal class CriticalHitChanceBonusEffectInstance : UnitStateEffectInstance
    {
        public CriticalHitChanceBonusEffectInstance(SkillEvent skillEvent, int effectIndex, int bonus, Unit unit)
            : base(skillEvent, effectIndex, unit)
        {
            Bonus = bonus;
        }

        public int Bonus { get; private set; }

        public override SpellEffectType[] SupportedEffectTypes { get { return new[] { SpellEffectType.ChangeCriticalHitChance }; } }

        public override void Apply()
        {
            Unit.ChangeCriticalHitChanceBonus(Bonus);
        }

        /// <summary>
        /// Subtracts exactly what Apply added, so an Apply followed by a Remove cancels out.
        /// </summary>
        public override void Remove()
        {
            Unit.ChangeCriticalHitChanceBonus(-Bonus);
        }
    }
}
