/*
 * Creates effect events from a list of effects and target info, then builds instances for one
 * effect of an event, chosen by index, answering through onCreated or onCancel.
 */
using System;
using System.Collections.Generic;

using Battle.Targets.Domain;

using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Effects.EffectInstances;
using Minonix.Client.Battle.Targets.Domain;

using Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects
{
    public interface IEffectFactory
    {
        void CreateEffectInstance(EffectEvent effectEvent, int effectIndex, SelectedTargets prevEffectSelectedTargets, Action<IEffectInstance[], SelectedTargets> onCreated, Action onCancel);

        EffectEvent CreateEffectEvent(List<BaseEffect> spellEffects, TargetAdditionalInfo targetAdditionalInfo);
    }
}
