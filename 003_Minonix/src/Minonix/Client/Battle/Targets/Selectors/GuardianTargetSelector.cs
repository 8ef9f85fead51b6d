/*
 * Collects the living units of one or both sides that pass a colour filter derived from the
 * settings' faction, appending them to a caller's list. FillTargets first builds the predicate
 * once, then scans the friendly side and the opposing side in that order through a private
 * overload that walks a unit array. A faction of None produces no targets at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Battle.Targets.Domain;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common.ModelsExt;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Targets.Selectors
{
    public sealed class GuardianTargetSelector : TargetSelector
    {
        public GuardianTargetSelector(IBattleField battleField)
            : base(battleField)
        {
        }

        public override void FillTargets(TargetSettings settings, TargetAdditionalInfo targetAdditionalInfo, List<IUnitController> targets)
        {
            // A None faction returns before any side is looked at, even when the side setting is
            // All.
            if (settings.FactionType == FactionType.None) return;
            Predicate<IUnitController> match = null;
            
            // When the faction maps to a colour, units without a colour pass as well as units of
            // that colour. When it maps to none, being alive is the only test.
            var color = settings.FactionType.GetColor();
            if (color != null)
            {
                match = 
                    unit =>
                    {
                        bool correct = (unit.Model.ColorType == null || unit.Model.ColorType == color) && unit.Model.CurrentHp > 0;
                        return correct;
                    };
            }
            else
            {
                match = 
                    unit =>
                    {
                        bool correct = unit.Model.CurrentHp > 0;
                        return correct;
                    };
            }

            // For All, friends are scanned first, so they come before enemies in the list.
            if (settings.TargetSide == TargetSide.Friend || settings.TargetSide == TargetSide.All)
            {
                var units = BattleField.GetSideModel(targetAdditionalInfo.BattleFieldSide).Units;
                FillTargets(units, targets, match);
            }
            if (settings.TargetSide == TargetSide.Enemy || settings.TargetSide == TargetSide.All)
            {
                var units = BattleField.GetSideModel(BattleFieldSideExt.GetOpponentSide(targetAdditionalInfo.BattleFieldSide)).Units;
                FillTargets(units, targets, match);
            }
        }

        public override bool CouldSelect(TargetSettings settings)
        {
            return settings.TargetType == UnitTargetType.Guardian || settings.TargetType == UnitTargetType.All;
        }
        
        /// <summary>
        /// Empty array slots are skipped. As called here, with a predicate always set, a unit is
        /// added only if it passes the predicate and is not already in the list. Contains is a
        /// linear search, so each add costs up to the list length.
        /// </summary>
        private void FillTargets(IUnitController[] units, List<IUnitController> targets, Predicate<IUnitController> match)
        {
            for (int i = 0; i < units.Length; i++)
            {
                var unitController = units[i];
                if (unitController != null)
                {
                    if (match == null || match(unitController) && !targets.Contains(unitController))
                    {
                        targets.Add(units[i]);
                    }
                }
            }
        }
    }
}
