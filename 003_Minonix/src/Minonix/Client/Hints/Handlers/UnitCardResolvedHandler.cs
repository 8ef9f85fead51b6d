/*
 * Builds a tap hint for a unit card that has just been resolved. It gathers the world positions of
 * the active cells on the current player's side of the battlefield and passes them, with the card,
 * to a SelectTargetHintView. It returns null when no cell is active, so callers must handle
 * getting no hint.
 */
using System.Linq;
using Minonix.Client.Battle;
using Minonix.Client.Hints.Finger;
using Minonix.Client.Hints.Views;
using UnityEngine;

namespace Minonix.Client.Hints.Handlers
{
    public class UnitCardResolvedHandler : IHandler<UnitCardResolvedParams, SelectTargetHintView>
    {
        private readonly BattleGame _battleGame;
        private readonly IFingerController _finger;

        public UnitCardResolvedHandler(BattleGame battleGame, IFingerController finger)
        {
            _battleGame = battleGame;
            _finger = finger;
        }

        public SelectTargetHintView Handle(UnitCardResolvedParams parameters)
        {
            var currentPlayer = _battleGame.CurrentPlayer;
            var playerBattleField = _battleGame.BattleField.GetSideModel(currentPlayer.BattleFieldSide);

            // A cell counts as a target only when its GameObject is active. Inactive cells are
            // treated as blocked and left out.
            var nonBlockedTargetPositions = playerBattleField.Cells
                .Where(cell => cell.gameObject.activeSelf)
                .Select(cell => cell.transform.position).ToArray();

            if (nonBlockedTargetPositions.Length <= 0) return null;

            var selectTargetHint = new SelectTargetHintView(_finger, parameters.UnitCard, nonBlockedTargetPositions);
            return selectTargetHint;
        }
    }

    /// <summary>
    /// Carries the resolved unit card into Handle.
    /// </summary>
    public struct UnitCardResolvedParams
    {
        public readonly UnitCard UnitCard;

        public UnitCardResolvedParams(UnitCard unitCard)
        {
            UnitCard = unitCard;
        }
    }
}
