/*
 * An effect instance bound to the unit it acts on.
 */
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
    public interface IUnitEffectInstance : IEffectInstance
    {
        IUnitController Unit { get; }
    }
}
