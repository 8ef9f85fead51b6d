/*
 * One-shot damage of a fixed amount to one unit.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances
{
    using Minonix.Common.Types;

    internal class DmgEffectInstance : BaseEffectInstance
    {
        public DmgEffectInstance(SkillEvent skillEvent, int effectIndex, int dmg, Unit unit)
            : base(skillEvent, effectIndex)
        {
            Unit = unit;
            Dmg = dmg;
        }

        public Unit Unit { get; private set; }

        public int Dmg { get; private set; }

        public override SpellEffectType[] SupportedEffectTypes { get { return new[] { SpellEffectType.DMG }; } }

        /// <summary>
        /// Dmg was fixed by the creator; with no Remove the damage is never reverted by this
        /// instance.
        /// </summary>
        public override void Apply()
        {
            Unit.Damage(Dmg, true);
        }
    }
}
