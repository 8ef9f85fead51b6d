/*
 * Creates one deflect instance per targeted unit; the amount is read later from the skill effect
 * each time an instance is applied or removed.
 */
using Minonix.Common.Types;
namespace Minonix.Client.Battle.Skills.EffectInstances.Creators
{
    internal class DeflectEffectInstanceCreator : EffectInstanceCreator
    {
        public DeflectEffectInstanceCreator()
        {
        }

        public override IEffectInstance[] Create(SkillEvent skillEvent, int effectIndex)
        {
            var target = TargetSelector.GetTarget(skillEvent, effectIndex);
            var effectInstances = new DeflectEffectInstance[target.Units.Count];

            for (int i = 0; i < target.Units.Count; i++)
            {
                var unit = target.Units[i];
                effectInstances[i] = new DeflectEffectInstance(skillEvent, effectIndex, unit);
            }
            return effectInstances;
        }
    }
}
