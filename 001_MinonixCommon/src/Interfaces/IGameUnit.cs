/*
 * Shared unit contract pairing an int BaseId with a string Id, plus Evolve and Level numbers;
 * IEnemyUnit extends it.
 */
using Minonix.Common.Types;
using Minonix.Common.Models;
namespace Minonix.Common.Interfaces
{
    public interface IGameUnit
    {
        /// <summary>
        /// Base unit id
        /// </summary>
        int BaseId { get; set; }

        string Id { get; set; }

        int Evolve { get; set; }

        int Level { get; set; }
    }
}
