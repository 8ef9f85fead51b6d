using System.Collections.Generic;
using Minonix.Common.Types;
using Minonix.Common.Models;

namespace Minonix.Common.Interfaces
{
    /// <summary>
    /// One evolve stage of a unit, with its rarity, level cap and skill.
    /// </summary>
    public interface IEvolve
    {
        /// <summary>
        /// Order (1, 2, 3,...)
        /// </summary>
        int Order { get; set; }

        /// <summary>
        /// Rarity (number of stars)
        /// </summary>
        int Rarity { get; set; }

        /// <summary>
        /// Max level that can unit reach
        /// </summary>
        int MaxLevel { get; set; }

        /// <summary>
        /// List of included artifacts for evolve that restore health points of unit
        /// </summary>
        List<EvolveArtifact> Artifacts { get; set; }

        /// <summary>
        /// Number of artifacts that is needed for evolve
        /// </summary>
        int RessurectionCost { get; set; }

        /// <summary>
        /// Critical hit value for this stage.
        /// </summary>
        int CriticalHit { get; set; }

		string Name { get; set; }

		/// <summary>
		/// Id of the skill this stage grants.
		/// </summary>
		int SkillId { get; set; }

        UnitAttackType AttackType { get; set; }

        /// <summary>
        /// Can attack from second position
        /// </summary>
        bool IsRangeAttack { get; set; }

        /// <summary>
        /// Identifier for this stage, kept apart from the unit's identifier.
        /// </summary>
        string Identifier { get; set; }
    }
}
