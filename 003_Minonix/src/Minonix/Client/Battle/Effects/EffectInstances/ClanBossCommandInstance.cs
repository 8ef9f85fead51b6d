/*
 * Orders a unit to attack with a given damage as a clan boss command. The effect's completion is
 * then held back for 2.5 seconds. A frozen unit gets no order and no wait, and a reconnecting game
 * skips the wait.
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
    public sealed class ClanBossCommandInstance : UnitEffectInstance<ClanBossCommandParameters>
    {
        public ClanBossCommandInstance(ClanBossCommandParameters parameters, IEffectAnimationManager effectAnimationManager)
        : base(parameters, effectAnimationManager)
        {
            Damage = parameters.Damage;
        }

        public int Damage { get; private set; }

        public override EffectType[] SupportedEffectTypes
        {
            get { return new[] { EffectType.ClanBossCommand }; }
        }

        protected override void OnApply()
        {
            // A frozen unit receives no attack order. The 1 and the Damage are passed to the
            // battle field unchanged.
            if (!Unit.Model.IsFrozen)
                BattleGame.Instance.BattleField.CommandToAttackDamage(Unit, 1, Damage);
        }

        protected override void OnCompleteEffect()
        {
            // During a reconnect the effect completes at once, with no wait.
            if (BattleGame.Instance.Reconnect)
            {
                Complete();
                return;
            }

            // The frozen state is checked again here. A frozen unit, which was given no attack,
            // completes immediately; otherwise the wait runs on the global coroutine runner
            // singleton.
            if (!Unit.Model.IsFrozen)
                MonoSingleton<GlobalCoroutineRunner>.Instance.StartCoroutine(WaitCommand());
            else
            {
                Complete();
            }
        }

        private IEnumerator WaitCommand()
        {
            yield return new WaitForSeconds(2.5f);
            Complete();
        }
    }
}
