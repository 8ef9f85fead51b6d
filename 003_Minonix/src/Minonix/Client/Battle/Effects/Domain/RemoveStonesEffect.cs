/*
 * Client effect that keeps the model's stone amount and writes the stone colour onto the target
 * settings.
 */
using Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class RemoveStonesEffect : Effect
    {
        public RemoveStonesEffect(Motor.Model.Effect.RemoveStonesEffect effect) : base(effect)
        {
            Amount = effect.Amount;
            TargetSettings.StoneColor = effect.StoneColor;
        }
    }
}
