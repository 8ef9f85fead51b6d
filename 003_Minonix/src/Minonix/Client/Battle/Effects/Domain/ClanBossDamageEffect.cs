/*
 * Client damage effect for a clan boss. It keeps the amount, its value type and the boss animation
 * name from the model effect.
 */
using Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class ClanBossDamageEffect : TargetEffect
    {
        public ClanBossDamageEffect(Motor.Model.Effect.ClanBossDamageEffect effect) : base(effect)
        {
            Amount = effect.Amount;
            AmountValue = effect.AmountValueType;
            BossAnimation = effect.BossAnimation;
        }

        public string BossAnimation { get; private set; }
    }
}
