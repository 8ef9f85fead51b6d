/*
 * Removes stones for a skill effect. It reads the effect entry, turns its faction into an optional
 * color filter, and asks the battle's sphere field to destroy the matching spheres.
 */
using Minonix.Client.Battle.SphereField;
using Minonix.Common.Models;
using Minonix.Common.Types;
using System;

namespace Minonix.Client.Battle.Skills.EffectInstances
{
    internal class RemoveStonesEffectInstance : BaseEffectInstance
    {
        #region Constructor
        public RemoveStonesEffectInstance(SkillEvent skillEvent, int effectIndex) : base(skillEvent, effectIndex) { }
        #endregion

        #region Properties
        public override SpellEffectType[] SupportedEffectTypes
        {
            get
            {
                return new SpellEffectType[] { SpellEffectType.RemoveStones };
            }
        }
        #endregion

        #region Methods
        public override void Apply()
        {
            SpellEffect spellEffect = SkillEvent.Skill.SkillEffects[EffectIndex];

            // A neutral faction gives no color; any other faction is mapped to one color.
            ColorType? colorType = spellEffect.FactionType == FactionType.Neutral ? (ColorType?)null : TargetSelector.GetColorFromFaction(spellEffect.FactionType);

            // Matches spheres whose Id equals the color's integer value; with no color, null is
            // passed instead of a filter.
            Predicate<Sphere> predicate = colorType.HasValue ? new Predicate<Sphere>((Sphere sphere) => sphere.Id == (int)colorType.Value) : null;
            // When the target amount is All, 0 is passed in place of the effect's Amount.
            int amount = spellEffect.TargetAmount == TargetAmountType.All ? 0 : spellEffect.Amount;

            BattleGame.Instance.SphereField.Destroy(predicate, amount, false);
        }
        #endregion
    }
}
