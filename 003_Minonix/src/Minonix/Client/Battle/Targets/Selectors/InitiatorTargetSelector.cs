/*
 * Adds the initiator from the additional info as the sole target when its unit colour fits the
 * faction setting and its side fits the requested friend or enemy relation; otherwise the list is
 * left unchanged. A missing initiator is logged as an error rather than thrown.
 */
using System.Collections.Generic;
using Battle.Targets.Domain;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common.ModelsExt;
using Minonix.Core.Logger;
using Motor.Shared.Enums;
using Minonix.Utils.Logger;

namespace Minonix.Client.Battle.Targets.Selectors
{
    public sealed class InitiatorTargetSelector : TargetSelector
    {
        public InitiatorTargetSelector(IBattleField battleField)
            : base(battleField)
        {
        }

        public override void FillTargets(TargetSettings settings, TargetAdditionalInfo targetAdditionalInfo, List<IUnitController> targets)
        {
            if (targetAdditionalInfo.Initiator != null)
            {
                // The colour is read from the initiator model's GameUnit, so that object must be
                // set.
                bool isColorCorrect = settings.FactionType.Contains(targetAdditionalInfo.Initiator.Model.GameUnit.Color);
                bool isSideCorrect = CorrectSide(targetAdditionalInfo.Initiator.Model.BattleFieldSide, targetAdditionalInfo.BattleFieldSide, settings.TargetSide);
                if (isSideCorrect && isColorCorrect)
                {
                    targets.Add(targetAdditionalInfo.Initiator);
                }
            }
            else
            {
                LogService.Error(this, LogType.Targets, "Initiator for Self targets filter is NULL.");
            }
        }

        public override bool CouldSelect(TargetSettings settings)
        {
            return settings.SpecificTargeType == SpecificTargetType.Initiator;
        }

        /// <summary>
        /// Friend needs the two sides to be equal, Enemy needs them to differ, and All accepts
        /// either. For example, an initiator on Left with the info side Right and Enemy gives true.
        /// Any other TargetSide value gives false.
        /// </summary>
        private bool CorrectSide(BattleFieldSide initiatorSide, BattleFieldSide targetBattleFieldSide, TargetSide targetSide)
        {
            bool sideIsSame = targetBattleFieldSide == initiatorSide;
            return targetSide == TargetSide.Friend && sideIsSame || targetSide == TargetSide.Enemy && !sideIsSame || targetSide == TargetSide.All;
        }
    }
}
