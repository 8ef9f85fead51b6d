/*
 * Abstract base holding the ids, evolve step, level and combat numbers shared by unit classes such
 * as EnemyUnit; it has no behaviour of its own.
 */
using Minonix.Common.Interfaces;

namespace Minonix.Common.Models
{
    public abstract class BaseGameUnit : IGameUnit
    {
        public int BaseId { get; set; }

        /// <summary>
        /// Id is a string while BaseId is an int.
        /// </summary>
        public string Id { get; set; }

        public int Evolve { get; set; }

        public int Level { get; set; }

        public int Atk { get; set; }

        public int Hp { get; set; }

        public int Rvv { get; set; }
    }
}
