/*
 * A continuous effect bound to a unit that can also be refreshed.
 */
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
    public interface IUnitContinuousEffectInstance : IUnitEffectInstance, IContinuousEffectInstance
    {
        void RefreshEffect();
    }
}
