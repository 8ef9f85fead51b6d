/*
 * Enemy unit built on BaseGameUnit.
 */
using Minonix.Common.Interfaces;

namespace Minonix.Common.Models
{
    public class EnemyUnit : BaseGameUnit, IEnemyUnit
    {
        public EnemyUnit() { }

        /// <summary>
        /// Copies only BaseId, Id, Evolve and Level; Atk, Hp and Rvv stay zero until set.
        /// </summary>
        public EnemyUnit(IEnemyUnit enemyUnit)
        {
            BaseId = enemyUnit.BaseId;
            Id = enemyUnit.Id;
            Evolve = enemyUnit.Evolve;
            Level = enemyUnit.Level;
        }
    }
}
