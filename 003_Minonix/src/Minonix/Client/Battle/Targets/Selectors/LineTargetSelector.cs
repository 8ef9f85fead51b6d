/*
 * Picks at most one unit per side from a fixed slot of that side's unit array. The slot is the
 * top, middle or bottom one, or for Infront the holder's own slot. GetHolderIndex turns the
 * specific target type into that slot. FillTargets then reads the same slot on the opponent side,
 * the holder's own side, or both, and AddTarget filters each unit by faction colour. Failure to
 * locate the holder is logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using Battle.Targets.Domain;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common.ModelsExt;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Targets.Selectors
{
    public sealed class LineTargetSelector : TargetSelector
    {
        public LineTargetSelector(IBattleField battleField)
            : base(battleField)
        {
        }

        public override void FillTargets(TargetSettings settings, TargetAdditionalInfo targetAdditionalInfo, List<IUnitController> targets)
        {
            // The holder's own side decides which side is friend and which is opponent; the side
            // stored in the info is not used here.
            var initiator = targetAdditionalInfo.Holder;
            if (initiator != null)
            {
                var holderIndex = GetHolderIndex(settings.SpecificTargeType, targetAdditionalInfo);
                // -1 means no slot was found, for example when a living holder is absent from its
                // side's array.
                if (holderIndex != -1)
                {
                    // Enemy is handled before Friend, so with All the opponent's unit comes first
                    // in the list. The same index is read on both sides: a holder in slot 1 faces
                    // the opponent's slot 1. The index must be within the array length, or the
                    // lookup throws.
                    if (settings.TargetSide == TargetSide.Enemy || 
                        settings.TargetSide == TargetSide.All || 
                        settings.TargetSide == TargetSide.Enemy)
                    {
                        var opponentTarget = BattleField.GetSideModel(BattleFieldSideExt.GetOpponentSide(initiator.Model.BattleFieldSide)).Units[holderIndex];
                        AddTarget(opponentTarget, settings.FactionType, targets);
                    }
            
                    if (settings.TargetSide == TargetSide.Friend ||
                        settings.TargetSide == TargetSide.All)
                    {
                        var opponentTarget = BattleField.GetSideModel(initiator.Model.BattleFieldSide).Units[holderIndex];
                        AddTarget(opponentTarget, settings.FactionType, targets);
                    }
                }
                else LogService.Log(this, LogType.Targets, "Can't find unit {0}", initiator.Model.GameUnit != null ? initiator.Model.GameUnit.Name : "GameUnit == null on the battlefield.");
            }
            else LogService.Error(this, LogType.Targets, "Initiator for Special targets(line) filter is ", initiator == null ? "NULL." : "Leader.");
            
        }

        public override bool CouldSelect(TargetSettings settings)
        {
            return settings.SpecificTargeType == SpecificTargetType.Infront ||
                    settings.SpecificTargeType == SpecificTargetType.Middle ||
                   settings.SpecificTargeType == SpecificTargetType.Top ||
                   settings.SpecificTargeType == SpecificTargetType.Bottom;
        }

        /// <summary>
        /// Top, Middle and Bottom map to slots 2, 1 and 0. Infront uses the holder's current
        /// position in its side's array, or its recorded DeathPosition once its hit points are zero
        /// or below, so a fallen holder still resolves to a slot. Any other type throws;
        /// CouldSelect admits only these four.
        /// </summary>
        [Pure]
        private int GetHolderIndex(SpecificTargetType specificTargetType, TargetAdditionalInfo targetAdditionalInfo)
        {
            int holderIndex = -1;
            switch (specificTargetType)
            {
                case SpecificTargetType.Top:
                    holderIndex = 2;
                    break;
                case SpecificTargetType.Middle:
                    holderIndex = 1;
                    break;
                case SpecificTargetType.Bottom:
                    holderIndex = 0;
                    break;
                case SpecificTargetType.Infront:
                    var holder = targetAdditionalInfo.Holder;
                    if (holder.Model.CurrentHp > 0)
                    {
                        holderIndex = Array.IndexOf(BattleField.GetSideModel(holder.Model.BattleFieldSide).Units, holder);
                    }
                    else
                    {
                        holderIndex = holder.DeathPosition;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("specificTargetType");
            }
            return holderIndex;
        }
        
        /// <summary>
        /// Skips empty slots and units whose colour the faction does not contain. No duplicate
        /// check is made.
        /// </summary>
        private void AddTarget(IUnitController target, FactionType factionType, List<IUnitController> targets)
        {
            if (target != null && factionType.Contains(target.Model.ColorType))
            {
                targets.Add(target);
            }
        }
    }
}
