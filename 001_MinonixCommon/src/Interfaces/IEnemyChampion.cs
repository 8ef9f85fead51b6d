/*
 * Enemy champion contract: a BaseId, ChampionStats, an IsUnit flag and an Evolve number.
 */
using Minonix.Common.Models;

namespace Minonix.Common.Interfaces
{
    public interface IEnemyChampion
    {
        int BaseId { get; set; }

        ChampionStats Stats { get; set; }

        bool IsUnit { get; set; }

        int Evolve { get; set; }
    }
}
