/*
 * Client command effect that carries only the base target settings, type and animation data.
 */
using Motor.Model.Effect;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class CommandEffect : TargetEffect
    {
        public CommandEffect(Motor.Model.Effect.CommandEffect effect) : base(effect)
        {
        }
    }
}
