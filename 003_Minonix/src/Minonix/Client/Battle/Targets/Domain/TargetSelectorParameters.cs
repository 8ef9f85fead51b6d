/*
 * Bundles the inputs for choosing effect targets: targeting settings, context about the acting
 * units, the targets picked for the previous effect, and an optional effect. TargetSettings copies
 * targeting rules from an effect model.
 */
using Minonix.Client.Battle.Effects.Domain;
using Motor.Model.Effect;
using Motor.Shared.Enums;
using Battle.Targets.Domain;

namespace Minonix.Client.Battle.Targets.Domain
{
    public class TargetSelectorParameters
    {
        public readonly Effect Effect;
        public readonly TargetSettings TargetSettings;
        public readonly TargetAdditionalInfo TargetAdditionalInfo;
        public readonly SelectedTargets PrevEffectSelectedTargets;

        public TargetSelectorParameters(TargetSettings targetSettings, TargetAdditionalInfo targetAdditionalInfo,
            SelectedTargets prevEffectSelectedTargets, Effect effect = null)
        {
            Effect = effect;
            TargetSettings = targetSettings;
            TargetAdditionalInfo = targetAdditionalInfo;
            PrevEffectSelectedTargets = prevEffectSelectedTargets;
        }
    }

    public class TargetSettings
    {
        /// <summary>
        /// Copies the targeting fields from a targeted effect. StoneColor is set by neither
        /// constructor and keeps its default until assigned.
        /// </summary>
        public TargetSettings(Motor.Model.Effect.TargetEffect effect)
        {
            TargetType = effect.TargetType;
            TargetSide = effect.TargetSide;
            TargetAmount = effect.TargetAmount;
            FactionType = effect.FactionType;
            SpecificTargeType = effect.SpecificTargetType;
            UsePreviousTarget = effect.UsePreviousEffectTarget;
            ExceptHolder = effect.ExceptHolder;
        }

        /// <summary>
        /// Only the previous-target flag is taken. Every other setting keeps its default, and
        /// ExceptHolder stays false because its setter is private.
        /// </summary>
        public TargetSettings(BaseEffect effect)
        {
            UsePreviousTarget = effect.UsePreviousEffectTarget;
        }

        public UnitTargetType TargetType { get; set; }
        public TargetSide TargetSide { get; set; }
        public TargetAmountType TargetAmount { get; set; }
        public FactionType FactionType { get; set; }
        public StoneColorType StoneColor { get; set; }
        public SpecificTargetType SpecificTargeType { get; set; }
        public bool UsePreviousTarget { get; set; }
        public bool ExceptHolder { get; private set; }
    }
}
