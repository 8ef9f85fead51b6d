/*
 * Creates one freeze instance for each unit the target selector returns, giving an empty array
 * when none are selected.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances.Creators
{
    using Minonix.Common.Types;
    internal class FreezeEffectInstanceCreator : EffectInstanceCreator
    {
        public FreezeEffectInstanceCreator()
        {
        }

        public override IEffectInstance[] Create(SkillEvent skillEvent, int effectIndex)
        {
            var target = TargetSelector.GetTarget(skillEvent, effectIndex);
            var effectInstances = new FreezeEffectInstance[target.Units.Count];

            for (int i = 0; i < target.Units.Count; i++)
            {
                var unit = target.Units[i];
                effectInstances[i] = new FreezeEffectInstance(skillEvent, effectIndex, unit);
            }
            return effectInstances;
        }
    }
}
