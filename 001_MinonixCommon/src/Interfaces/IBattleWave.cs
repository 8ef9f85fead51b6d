/*
 * Read-write contract for a battle wave: its Id, a MissionId, an Order, AISettings and
 * SpecialStoneChances.
 */
using Minonix.Common.Models;

namespace Minonix.Common.Interfaces
{
    public interface IBattleWave
    {
        int Id { get; set; }

        int MissionId { get; set; }

        int Order { get; set; }

        AISettings AISettings { get; set; }

        SpecialStoneChances SpecialStoneChances { get; set; }
    }
}
