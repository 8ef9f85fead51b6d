/*
 * One-shot effect that orders the target unit to attack.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances
{
    using Minonix.Common.Types;

    internal class CommandEffectInstance : BaseEffectInstance
    {
        public CommandEffectInstance(SkillEvent skillEvent, int effectIndex, Unit unit)
            : base(skillEvent, effectIndex)
        {
            Unit = unit;
        }

        public Unit Unit { get; private set; }

        public override SpellEffectType[] SupportedEffectTypes { get { return new[] { SpellEffectType.Command }; } }

        /// <summary>
        /// Passes the side of the unit's own player to the battlefield; since this derives from
        /// BaseEffectInstance there is no Remove to undo it.
        /// </summary>
        public override void Apply()
        {
            BattleGame.Instance.BattleField.CommandToAttack(Unit, Unit.Player.IsLeftSide);
        }
    }
}
