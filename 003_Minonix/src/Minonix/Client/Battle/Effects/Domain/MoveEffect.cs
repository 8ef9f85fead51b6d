/*
 * Client move effect that carries only the base target and animation data.
 */
using Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class MoveEffect : TargetEffect
    {
        public MoveEffect(Motor.Model.Effect.MoveEffect effect) : base(effect)
        {
        }
    }
}
