/*
 * Always returns exactly one instance, built from the skill event alone without any target
 * selection.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances.Creators
{
    internal class RemoveStonesEffectInstanceCreator : EffectInstanceCreator
    {
        public RemoveStonesEffectInstanceCreator()
        {
        }

        public override IEffectInstance[] Create(SkillEvent skillEvent, int effectIndex)
        {
            var effectInstances = new RemoveStonesEffectInstance[1];

            effectInstances[0] = new RemoveStonesEffectInstance(skillEvent, effectIndex);

            return effectInstances;
        }
    }
}
