/*
 * One-shot heal of a fixed amount on one unit; with no Remove the heal stays.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances
{
    using Minonix.Common.Types;

    internal class HpEffectInstance : BaseEffectInstance
    {
        public HpEffectInstance(SkillEvent skillEvent, int effectIndex, int hpAmount, Unit unit)
            : base(skillEvent, effectIndex)
        {
            Unit = unit;
            HpAmount = hpAmount;
        }

        public Unit Unit { get; private set; }

        public int HpAmount { get; private set; }

        public override SpellEffectType[] SupportedEffectTypes { get { return new[] { SpellEffectType.ChangeHp }; } }

        /// <summary>
        /// HpAmount was computed by HpEffectInstanceCreator before this instance was built.
        /// </summary>
        public override void Apply()
        {
            Unit.Heal(HpAmount);
        }
    }
}
