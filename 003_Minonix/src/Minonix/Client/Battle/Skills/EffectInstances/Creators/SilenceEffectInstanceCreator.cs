/*
 * Makes one silence instance per unit picked by TargetSelector, returning an array the same length
 * as that target list.
 */
using Minonix.Common.Types;
namespace Minonix.Client.Battle.Skills.EffectInstances.Creators
{
    internal class SilenceEffectInstanceCreator : EffectInstanceCreator
    {
        public SilenceEffectInstanceCreator()
        {
        }

        public override IEffectInstance[] Create(SkillEvent skillEvent, int effectIndex)
        {
            var target = TargetSelector.GetTarget(skillEvent, effectIndex);
            var effectInstances = new SilenceEffectInstance[target.Units.Count];

            for (int i = 0; i < target.Units.Count; i++)
            {
                var unit = target.Units[i];
                effectInstances[i] = new SilenceEffectInstance(skillEvent, effectIndex, unit);
            }
            return effectInstances;
        }
    }
}
