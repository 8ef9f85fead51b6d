/*
 * Client effect that keeps the model's draw amount.
 */
using Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class DrawCardEffect : Effect
    {
        public DrawCardEffect(Motor.Model.Effect.DrawCardEffect effect) : base(effect)
        {
            Amount = effect.Amount;
        }
    }
}
