/*
 * Base for factories that turn one effect of a skill event into its effect instances.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances.Creators
{
    internal abstract class EffectInstanceCreator
    {
        #region [Public Methods]
        public abstract IEffectInstance[] Create(SkillEvent skillEvent, int effectIndex);
        #endregion
    }
}
