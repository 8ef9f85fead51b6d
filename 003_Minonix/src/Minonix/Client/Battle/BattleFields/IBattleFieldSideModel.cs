/*
 * Describes one side of the battlefield: unit positions, cells, a champion held apart from the
 * other units, and a player that can be reassigned while the rest is read-only.
 */
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Unit;

using UnityEngine;

namespace Minonix.Client.Battle.BattleFields
{
    public interface IBattleFieldSideModel
    {
        Vector3[] UnitPositions { get; }

        BattlefieldCell[] Cells { get; }

        IUnitController Champion { get; }

        IUnitController[] Units { get; }

        IPlayerController Player { get; set; }
    }
}
