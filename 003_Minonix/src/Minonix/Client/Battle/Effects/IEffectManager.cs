/*
 * Runs effect events: ApplyEffects processes an event and may report a bool through its optional
 * callback, while events bracket the whole batch and each event's processing and announce created
 * instances with their targets. It also tracks continuous unit effects, which can be restored,
 * listed per unit, or removed by predicate, by skill and effect type, or when a unit is destroyed.
 */
using System;
using System.Collections.Generic;

using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Effects.EffectInstances;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Unit;

using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects
{
    public interface IEffectManager : IDisposable
    {
        event Action BeginEffects;

        event Action EndEffects;

        event Action<EffectEvent> EventProcessingStarted;

        event Action<IEffectInstance[], SelectedTargets> EffectCreated;

        event Action<EffectEvent> EventProcessingFinished;

        bool IsProcessing { get; }

        IEffectAnimationManager AnimationManager { get; }

        IEffectFactory Factory { get; }

        void ApplyEffects(EffectEvent effectEvent, Action<bool> completeEffect = null);

        void RestoreEffect(IUnitContinuousEffectInstance instance);

        void UnitDestroyed(IUnitController unit);

        void RemoveSkillEffect(IUnitController skillHolder, Motor.Model.Skill skill, EffectType effectType);

        List<IUnitContinuousEffectInstance> RemoveEffects(Predicate<IUnitContinuousEffectInstance> match);

        List<IUnitContinuousEffectInstance> GetUnitEffects(IUnitController unit);
    }
}
