/*
 * Builds effect instances for an effect, reporting them with their selected targets through
 * onComplete, or calling onCancel instead.
 */
using System;

using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Targets.Domain;

namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
    public interface IEffectInstanceCreator
    {
        void Create(EffectEvent effectEvent, Effect effect, SelectedTargets prevEffectSelectedTargets, Action<IEffectInstance[], SelectedTargets> onComplete, Action onCancel);
    }
}
