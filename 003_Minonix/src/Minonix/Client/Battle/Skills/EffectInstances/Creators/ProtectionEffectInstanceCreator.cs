/*
 * Makes one protection instance per targeted unit with no amount attached; the array is empty when
 * nothing is targeted.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances.Creators
{
    using Minonix.Common.Types;
    internal class ProtectionEffectInstanceCreator : EffectInstanceCreator
    {
        public ProtectionEffectInstanceCreator()
        {
        }

        public override IEffectInstance[] Create(SkillEvent skillEvent, int effectIndex)
        {
            var target = TargetSelector.GetTarget(skillEvent, effectIndex);
            var effectInstances = new ProtectionEffectInstance[target.Units.Count];

            for (int i = 0; i < target.Units.Count; i++)
            {
                var unit = target.Units[i];
                effectInstances[i] = new ProtectionEffectInstance(skillEvent, effectIndex, unit);
            }
            return effectInstances;
        }
    }
}
