/*
 * Manages the unit layout of both sides: it hands out side models, creates, moves and looks up
 * units by index, highlights free or occupied cells, and raises events when a unit, a cell or
 * discarding is selected.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Battle.BattleFields;
using Minonix.Client.Battle.StoneBoard.InputControllers;
using Minonix.Client.Battle.Targets;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle
{
    public interface IBattleField
    {
        int MaxSideUnitsCount { get; }

        ITargetManager TargetManager { get; }

        BattleSpheresProcessor SpheresProcessor { get; }

        bool Reconnect { get; set; }

        event Action<UnitController> UnitSelected;

        event Action DiscardSelected;

        event Action<int> CellSelected;

        IBattleFieldSideModel GetSideModel(BattleFieldSide battleFieldSide);

        int GetUnitIndex(IUnitController unit);

        int HighlightFreeCells(BattleFieldSide side);

        int HighlightUnitCells(BattleFieldSide side, List<IUnitController> exceptUnits);

        bool Move(IUnitController unit, int newIndex);

        List<IUnitController> GetUnits(UnitTargetType targetType, BattleFieldSide side, Predicate<IUnitController> match = null);

        /// <summary>
        /// Returns the concrete UnitController, the same type the UnitSelected event carries, while
        /// OnCreateUnit accepts any IUnitController.
        /// </summary>
        UnitController CreateUnit(Common.Models.GameUnit gameUnit, Players.IPlayerController player, int position);

        void ClearCellHighlight(BattleFieldSide battleFieldSide);

        void OnCreateUnit(IUnitController unitController, BattleFieldSide side, int position);

        void DiscardSelection();
    }
}
