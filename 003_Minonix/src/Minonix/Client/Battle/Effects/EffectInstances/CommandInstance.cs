/*
 * Orders a unit to attack and then delays the effect's completion by 1.5 seconds. A frozen unit
 * gets no order and no delay, and a reconnecting game completes without the delay.
 */
using Assets.Scripts.Common;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Core.Singleton;
using Motor.Shared.Enums;
using System.Collections;
using UnityEngine;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
    public sealed class CommandInstance : UnitEffectInstance<UnitInstanceParameters>
    {
        public CommandInstance(UnitInstanceParameters parameters, IEffectAnimationManager effectAnimationManager)
            : base(parameters, effectAnimationManager)
        {
        }

        public override EffectType[] SupportedEffectTypes
        {
            get { return new[] { EffectType.Command }; }
        }

        protected override void OnApply()
        {
            // A frozen unit receives no attack order from this effect.
            if (!Unit.Model.IsFrozen)
                BattleGame.Instance.BattleField.CommandToAttack(Unit);
        }

        protected override void OnCompleteEffect()
        {
            // During a reconnect the effect completes immediately, with no delay.
            if (BattleGame.Instance.Reconnect)
            {
                Complete();
                return;
            }

            if (!Unit.Model.IsFrozen)
                MonoSingleton<GlobalCoroutineRunner>.Instance.StartCoroutine(WaitCommand());
            else
            {
                Complete();
            }
        }

        private IEnumerator WaitCommand()
        {
            // Complete runs only after the delay, so the effect stays unfinished for 1.5 seconds.
            yield return new WaitForSeconds(1.5f);
            Complete();
        }
    }
}
