/*
 * Extends IGameUnit with Atk, Hp and Rvv integer values for enemies.
 */
using Minonix.Common.Types;

namespace Minonix.Common.Interfaces
{
    public interface IEnemyUnit: IGameUnit
    {
        int Atk { get; set; }

        int Hp { get; set; }

        int Rvv { get; set; }
    }
}
