/*
 * Describes one evolve stage of a unit, which Unit.GetEvolve finds by Order. It holds rarity, stat
 * weights, an XP curve, artifact costs, revive cost, critical hit, skills and attack style.
 */
using System.Collections.Generic;
using Motor.Shared.Enums;

namespace Motor.Model
{
    public class Evolve : IUnitEvolve
    {
        public int Order { get; set; }
        public int Rarity { get; set; }
        public int AtkWeight { get; set; }
        public int HpWeight { get; set; }
        public int RvvWeight { get; set; }
        public int SklWeight { get; set; }
        /// <summary>
        /// A float curve kept next to the integer weights; Rarity also has its own XpCurve.
        /// </summary>
        public float XpCurve { get; set; }
        public List<EvolveArtifact> Artifacts { get; set; }
        public int RessurectionCost { get; set; }
        public int CriticalHit { get; set; }
        public string Name { get; set; }
        public List<UnitSkill> Skills { get; set; }
        public UnitAttackType AttackType { get; set; }

        /// <summary>
        /// Stored apart from AttackType, and nothing in this class keeps the two in step.
        /// </summary>
        public bool IsRangeAttack { get; set; }

        /// <summary>
        /// obsolete,use this only when no evolve variant was chosen
        /// </summary>
        public string Identifier { get; set; }
    }
}
