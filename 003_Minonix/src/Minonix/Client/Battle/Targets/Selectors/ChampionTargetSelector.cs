/*
 * Adds the champion of one or both battlefield sides to a caller's target list. Which sides count
 * is decided by the side settings, taken relative to the side given in the additional info.
 * CouldSelect limits this selector to settings that ask for champions or for every unit type.
 */
using System.Collections.Generic;
using Battle.Targets.Domain;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Targets.Selectors
{
    public sealed class ChampionTargetSelector : TargetSelector
    {
        public ChampionTargetSelector(IBattleField battleField)
            : base(battleField)
        {
        }

        public override void FillTargets(TargetSettings settings, TargetAdditionalInfo targetAdditionalInfo, List<IUnitController> targets)
        {
            // With All, both branches run, so the friendly champion is added before the
            // opponent's. The list is appended to and never cleared, and a champion is added
            // without any null or hit point test.
            if (settings.TargetSide == TargetSide.Friend || settings.TargetSide == TargetSide.All) 
            {
                targets.Add(BattleField.GetSideModel(targetAdditionalInfo.BattleFieldSide).Champion);
            }
            if (settings.TargetSide == TargetSide.Enemy || settings.TargetSide == TargetSide.All) 
            {
                // The opponent side is derived from the side stored in the additional info, not
                // from any unit's own side.
                var opponentSide = BattleField.GetSideModel(BattleFieldSideExt.GetOpponentSide(targetAdditionalInfo.BattleFieldSide));
                var champion = opponentSide.Champion;
                targets.Add(champion);
            }
        }

        public override bool CouldSelect(TargetSettings settings)
        {
            return settings.TargetType == UnitTargetType.Champion || settings.TargetType == UnitTargetType.All;
        }
    }
}
