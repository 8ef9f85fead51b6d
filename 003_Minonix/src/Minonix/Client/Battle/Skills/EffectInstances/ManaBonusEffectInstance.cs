/*
 * Changes one color of mana in a player's pool by a signed amount.
 */
namespace Minonix.Client.Battle.Skills.EffectInstances
{
    using Minonix.Common.Types;

    internal class ManaBonusEffectInstance : BaseEffectInstance
    {
        public ManaBonusEffectInstance(SkillEvent skillEvent, int effectIndex,
            Unit playerChampion, ColorType color, int bonus)
            : base(skillEvent, effectIndex)
        {
            PlayerChampion = playerChampion;
            Color = color;
            Bonus = bonus;
        }

        public Unit PlayerChampion { get; private set; }
        public ColorType Color { get; private set; }
        public int Bonus { get; private set; }

        public override SpellEffectType[] SupportedEffectTypes { get { return new[] { SpellEffectType.AddMana, SpellEffectType.BurnMana }; } }

        /// <summary>
        /// The pool belongs to the Player of the unit passed in as PlayerChampion; Bonus is
        /// negative for BurnMana, so the same call either adds or removes mana.
        /// </summary>
        public override void Apply()
        {
            PlayerChampion.Player.ManaPool.ChangeMana(Color, Bonus);
        }
    }
}
