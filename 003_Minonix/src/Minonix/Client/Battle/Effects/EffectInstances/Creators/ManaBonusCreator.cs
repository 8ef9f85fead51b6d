/*
 * Builds mana bonus effect instances for champion targets, each carrying a color and a signed
 * amount. Create forces the target type to champion and calls GetTargets; OnTargetsUpdated then
 * walks the selected targets, picks a color for each, negates the amount for mana reduction and
 * hands the array to OnCreated. If any target ends up with no color, OnCreated gets nulls instead
 * and no instances are reported.
 */
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Core;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
    public sealed class ManaBonusCreator : EffectInstanceCreator
    {
        #region Construction and Destruction

        public ManaBonusCreator(ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
            : base(targetManager, battleField, effectAnimationManager)
        {

        }

        #endregion

        #region Methods

        protected override void Create()
        {
            // Overrides whatever target type the effect was configured with, and is assigned
            // before GetTargets runs.
            Effect.TargetSettings.TargetType = UnitTargetType.Champion;
            GetTargets();
        }

        protected override void OnTargetsUpdated(SelectedTargets selectedTargets)
        {
            base.OnTargetsUpdated(selectedTargets);

            var targets = selectedTargets.Targets;
            var effects = new IEffectInstance[targets.Count];

            for (int i = 0; i < targets.Count; i++)
            {
                ColorType? colorType;
                // With the Deck faction the color is drawn at random for each target separately,
                // so two targets can get different colors.
                if (Effect.TargetSettings.FactionType == FactionType.Deck)
                {
                    var colors = System.Enum.GetValues(typeof(ColorType));
                    var randomColorIndex = BattleRandom.Instance.Next(0, colors.Length);
                    colorType = (ColorType)colors.GetValue(randomColorIndex);
                }
                else
                {
                    colorType = Effect.TargetSettings.FactionType.GetColor();
                }

                // A missing color stops the whole loop: instances already built for earlier
                // targets are dropped and OnCreated receives null effects and null targets.
                if (!colorType.HasValue)
                {
                    OnCreated(null, null);
                    return;
                }

                var value = Effect.Amount;
                // Reduction reuses the same instance type with a negative value, e.g. an Amount of
                // 3 becomes -3.
                if (Effect.EffectType == EffectType.ReduceMana)
                {
                    value = -value;
                }

                effects[i] = new ManaBonusInstance(new EffectInstanceParameters(EffectEvent, Effect), targets[i],
                    colorType.Value, value);
            }

            OnCreated(effects, selectedTargets);
        }

        #endregion
        }
}
