/*
 * Client command effect for a clan boss. It keeps the amount and its value type. Its target is
 * always set to the friendly champion, whatever the model's settings say.
 */
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class ClanBossCommandEffect : TargetEffect
    {
        public ClanBossCommandEffect(Motor.Model.Effect.ClanBossCommandEffect effect) : base(effect)
        {
            Amount = effect.Amount;
            AmountValue = effect.AmountValueType;
            TargetSettings.TargetType = UnitTargetType.Champion;
            TargetSettings.TargetSide = TargetSide.Friend;
        }
    }
}
