/*
 * Data holder for a BattleWave's champion: base id, stats, evolve step and IsUnit flag; the
 * copying constructor takes all four from another IEnemyChampion without copying Stats.
 */
using Minonix.Common.Interfaces;

namespace Minonix.Common.Models
{
    public class EnemyChampion : IEnemyChampion
    {
        public EnemyChampion() { }

        public EnemyChampion(IEnemyChampion champion)
        {
            BaseId = champion.BaseId;
            Stats = champion.Stats;
            IsUnit = champion.IsUnit;
            Evolve = champion.Evolve;
        }

        public int BaseId { get; set; }

        public ChampionStats Stats { get; set; }

        public bool IsUnit { get; set; }

        public int Evolve { get; set; }
    }
}
