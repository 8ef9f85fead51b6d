/*
 * Holds a signed attack bonus for one unit and applies or reverts it.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances
{
    using Minonix.Common.Types;

    internal class AtkBonusEffectInstance : UnitStateEffectInstance
    {
        public AtkBonusEffectInstance(SkillEvent skillEvent, int effectIndex, int bonus, Unit unit)
            : base(skillEvent, effectIndex, unit)
        {
            Bonus = bonus;
        }

        public int Bonus { get; private set; }

        public override SpellEffectType[] SupportedEffectTypes { get { return new[] {SpellEffectType.IncreaseAtk, SpellEffectType.DecreaseAtk}; } }

        /// <summary>
        /// Remove passes the negated bonus, so Apply followed by Remove leaves the unit's attack
        /// bonus unchanged; for DecreaseAtk the creator has already made Bonus negative.
        /// </summary>
        public override void Apply()
        {
            Unit.ChangeAtkBonus(Bonus);
        }

        public override void Remove()
        {
            Unit.ChangeAtkBonus(-Bonus);
        }
    }
}
