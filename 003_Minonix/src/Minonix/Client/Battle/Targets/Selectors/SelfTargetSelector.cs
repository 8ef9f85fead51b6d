/*
 * Adds the holder from the additional info as the only target, whatever the side or faction
 * settings say, and logs an error when there is no holder.
 */
using System.Collections.Generic;
using Battle.Targets.Domain;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Unit;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Targets.Selectors
{
    public sealed class SelfTargetSelector : TargetSelector
    {
        public SelfTargetSelector(IBattleField battleField)
            : base(battleField)
        {
        }

        /// <summary>
        /// No side, colour or hit point test is applied, so a holder with zero hit points is still
        /// returned.
        /// </summary>
        public override void FillTargets(TargetSettings settings, TargetAdditionalInfo targetAdditionalInfo, List<IUnitController> targets)
        {
            if (targetAdditionalInfo.Holder != null)
            {
                targets.Add(targetAdditionalInfo.Holder);
            }
            else
            {
                LogService.Error(this, LogType.Targets, "Initiator for Self targets filter is NULL.");
            }
        }

        public override bool CouldSelect(TargetSettings settings)
        {
            return settings.SpecificTargeType == SpecificTargetType.Self;
        }
    }
}
