/*
 * Wraps each unit chosen by TargetSelector in its own CommandEffectInstance; no amount is
 * computed.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances.Creators
{
    using Minonix.Client.Core;
    using Minonix.Common.Models;
    using Minonix.Common.Types;

    using Debug = UnityEngine.Debug;

    internal class CommandEffectInstanceCreator : EffectInstanceCreator
    {
        public CommandEffectInstanceCreator()
        {

        }

        /// <summary>
        /// The array length equals the target count, so no targets gives an empty array, not null.
        /// </summary>
        public override IEffectInstance[] Create(SkillEvent skillEvent, int effectIndex)
        {
            var target = TargetSelector.GetTarget(skillEvent, effectIndex);
            var effectInstances = new CommandEffectInstance[target.Units.Count];

            for (int i = 0; i < target.Units.Count; i++)
            {
                var unit = target.Units[i];
                effectInstances[i] = new CommandEffectInstance(skillEvent, effectIndex, unit);
            }
            return effectInstances;
        }
    }
}
