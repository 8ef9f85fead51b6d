/*
 * Base for effects that act once and finish immediately. The sealed Apply runs the subclass's
 * OnApply and then calls Complete in the same call, with nothing in between.
 */
using Minonix.Client.Battle.Effects.EffectInstances.Domain;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
    public abstract class CommonEffectInstance : EffectInstance<EffectInstanceParameters>
    {
        public CommonEffectInstance(EffectInstanceParameters parameters)
            : base(parameters)
        {
        }

        public sealed override void Apply()
        {
            OnApply();
            Complete();
        }

        protected abstract void OnApply();
    }
}
