/*
 * An applicable effect with its event and supported types; OnComplete passes the instance itself,
 * so one handler can serve many instances.
 */
using System;

using Minonix.Client.Battle.Effects.Domain;

using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
    public interface IEffectInstance
    {
        event Action<IEffectInstance> OnComplete;

        EffectType[] SupportedEffectTypes { get; }

        EffectEvent EffectEvent { get; }

        Effect Effect { get; }

        void Apply();
    }
}
