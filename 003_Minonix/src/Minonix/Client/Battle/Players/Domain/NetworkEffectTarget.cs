/*
 * Immutable record of one effect outcome: its type, a unit index, a cell index and whether it
 * succeeded, all fixed at construction.
 */
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Players.Domain
{
    public class NetworkEffectTarget
    {
        public readonly EffectType EffectType;
        public readonly int UnitIndex;
        public readonly int CellIndex;
        public readonly bool Succeed;

        public NetworkEffectTarget(EffectType effectType, int unitIndex, int cellIndex, bool succeed)
        {
            EffectType = effectType;
            UnitIndex = unitIndex;
            CellIndex = cellIndex;
            Succeed = succeed;
        }
    }
}
