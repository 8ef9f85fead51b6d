/*
 * Builds protection instances for the selected targets with a single amount shared by all of them.
 * The amount is either the effect's flat value or a percentage of the max HP of the unit holding
 * the effect, and a force flag records which of the two was used.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.Effects.EffectInstances.Domain;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Effects.EffectInstances.Creators
{
    /// <summary>
    /// Create ProtectionInstance.
    /// </summary>
    public sealed class ProtectionCreator : EffectInstanceCreator
    {
        #region Construction and Destruction

        public ProtectionCreator(
            ITargetManager targetManager, IBattleField battleField, IEffectAnimationManager effectAnimationManager)
            : base(targetManager, battleField, effectAnimationManager)
        {

        }

        #endregion

        #region Methods

        protected override void Create()
        {
            GetTargets();
        }

        /// <summary>
        /// Create ProtectionInstance for each targeted unit.
        /// </summary>
        protected override void OnTargetsUpdated(SelectedTargets selectedTargets)
        {
            base.OnTargetsUpdated(selectedTargets);

            List<IUnitController> targets = selectedTargets.Targets;
            // In percent mode the base is the holder's MaxHp, not the target's: MaxHp 200 and
            // Amount 15 give 200 * 15 / 100 = 30 for every target.
            int amount = Effect.AmountValue == AmountValueType.Percents?
                Utilites.RoundToInt(EffectEvent.EffectHolder.Model.MaxHp * Effect.Amount / 100f) :
                Effect.Amount;
            // True only for flat amounts; a percent amount, or any other amount value type, gives
            // false.
            bool force = Effect.AmountValue == AmountValueType.Number;
            var effects = new IEffectInstance[targets.Count];
            for (int i = 0; i < targets.Count; i++)
            {
                ProtectionParameters parameters = new ProtectionParameters(EffectEvent, Effect, targets[i], amount, force);
                effects[i] = new ProtectionInstance(parameters, EffectAnimationManager);
            }

            OnCreated(effects, selectedTargets);
        }

        #endregion
        }
}
