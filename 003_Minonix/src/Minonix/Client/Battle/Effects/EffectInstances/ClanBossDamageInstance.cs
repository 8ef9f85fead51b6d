/*
 * Deals a fixed amount of damage to the target unit. When the effect animation starts, it can also
 * play a named attack animation on the unit that holds the effect.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
    public sealed class ClanBossDamageInstance : UnitEffectInstance<ClanBossDamageParameters>
    {
        public ClanBossDamageInstance(ClanBossDamageParameters parameters, IEffectAnimationManager effectAnimationManager)
            : base(parameters, effectAnimationManager)
        {
            Damage = parameters.Damage;
            BossAnimation = parameters.Animation;
        }

        public int Damage { get; private set; }

        public string BossAnimation { get; private set; }

        public override EffectType[] SupportedEffectTypes
        {
            get { return new[] { EffectType.ClanBossDamage }; }
        }

        protected override void OnApply()
        {
            // A null target unit takes no damage, and nothing throws.
            if (Unit != null)
            {
                Unit.Damage(Damage, true, false, null);
            }
        }

        protected override void OnStartAnimationPlaying()
        {
            // A null or empty animation name means the holder's view plays nothing extra.
            if (!string.IsNullOrEmpty(BossAnimation))
            {
                var holder = Parameters.EffectEvent.TargetAdditionalInfo.Holder;
                holder.View.PlayAnimationAttack(BossAnimation);
            }
        }
    }
}
