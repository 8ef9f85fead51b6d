/*
 * Data types for a unit's evolve step. Evolve holds its order, rarity, level cap, resurrection
 * cost, critical hit value, skill id, attack type, range flag and a list of EvolveArtifact;
 * EvolveArtifact pairs an artifact id with an amount, and EvolveCost pairs a rarity with a cost.
 */
using System.Collections.Generic;
using Minonix.Common.Interfaces;
using Minonix.Common.Types;

namespace Minonix.Common.Models
{
    public class Evolve : IEvolve
    {
        public Evolve() { }

        /// <summary>
        /// Copies all eleven properties from another IEvolve; the list returned by the source's
        /// Artifacts is assigned as is, not copied.
        /// </summary>
        public Evolve(IEvolve evolve)
        {
            Order = evolve.Order;
            Rarity = evolve.Rarity;
            MaxLevel = evolve.MaxLevel;
            RessurectionCost = evolve.RessurectionCost;
            CriticalHit = evolve.CriticalHit;
            Name = evolve.Name;
            SkillId = evolve.SkillId;
            AttackType = evolve.AttackType;
            IsRangeAttack = evolve.IsRangeAttack;
            Artifacts = evolve.Artifacts;
            Identifier = evolve.Identifier;
        }

        public int Order { get; set; }

        public int Rarity { get; set; }

        public int MaxLevel { get; set; }

        public List<EvolveArtifact> Artifacts { get; set; }

        public int RessurectionCost { get; set; }

        public int CriticalHit { get; set; }

        public string Name { get; set; }

        public int SkillId { get; set; }

        public UnitAttackType AttackType { get; set; }

        public bool IsRangeAttack { get; set; }

        public string Identifier { get; set; }
    }

    public class EvolveArtifact
    {
        public int ArtifactId { get; set; } 

        public int Amount { get; set; }
    }

    public class EvolveCost
    {
        public int Rarity { get; set; }

        public int Cost { get; set; }
    }
}
