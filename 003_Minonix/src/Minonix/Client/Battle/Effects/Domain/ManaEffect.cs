/*
 * Client mana effect built from either a give or a reduce model effect. Both keep the amount
 * unchanged and write the target side and faction onto the TargetSettings from the base.
 */
using Motor.Model.Effect;
using BaseEffect = Motor.Model.Effect.BaseEffect;
using FactionType = Motor.Shared.Enums.FactionType;
using TargetSide = Motor.Shared.Enums.TargetSide;

namespace Minonix.Client.Battle.Effects.Domain
{
    public class ManaEffect : Effect
    {
        public readonly int SkillId;

        public ManaEffect(GiveManaEffect effect) : this(effect, effect.Amount, effect.TargetSide, effect.FactionType)
        {
        }

        public ManaEffect(ReduceManaEffect effect)
            : this(effect, effect.Amount, effect.TargetSide, effect.FactionType)
        {
        }

        /// <summary>
        /// Shared path for both kinds. The value is not negated for a reduction, so the kind shows
        /// only through EffectType.
        /// </summary>
        private ManaEffect(BaseEffect effect, int amount, TargetSide side, FactionType type) : base(effect)
        {
            Amount = amount;
            TargetSettings.FactionType = type;
            TargetSettings.TargetSide = side;
        }
    }
}
