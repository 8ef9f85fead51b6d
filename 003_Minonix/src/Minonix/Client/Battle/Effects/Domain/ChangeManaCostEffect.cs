/*
 * Client effect that changes mana cost. Amount holds the new cost from the model, not a
 * difference. The target side and faction are then written onto the TargetSettings built by the
 * base.
 */
using Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class ChangeManaCostEffect : Effect
    {
        public ChangeManaCostEffect(Motor.Model.Effect.ChangeManaCostEffect effect) : base(effect)
        {
            Amount = effect.NewCost;
            TargetSettings.TargetSide = effect.TargetSide;
            TargetSettings.FactionType = effect.FactionType;
        }
    }
}
