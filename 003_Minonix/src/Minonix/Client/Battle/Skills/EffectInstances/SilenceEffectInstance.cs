/*
 * Handles the Silence effect by holding the target unit and, on Apply, calling RemoveAllEffects on
 * the battle's SkillResolver for that unit. It is not a unit state instance, so EffectManager
 * keeps no record of it.
 */
using Minonix.Common.Ext;
using Minonix.Common.Models;
using Minonix.Common.Types;

namespace Minonix.Client.Battle.Skills.EffectInstances
{
    internal class SilenceEffectInstance : BaseEffectInstance
    {
        public Unit Unit { get; private set; }

        public SilenceEffectInstance(SkillEvent skillEvent, int effectIndex, Unit unit) : base(skillEvent, effectIndex)
        {
            Unit = unit;
        }

        public override SpellEffectType[] SupportedEffectTypes
        {
            get { return new[] { SpellEffectType.Silence }; }
        }

        public override void Apply()
        {
            BattleGame.Instance.SkillResolver.RemoveAllEffects(Unit);
        }
    }
}
