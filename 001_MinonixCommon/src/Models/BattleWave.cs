/*
 * Describes one wave of a mission's battle: its order, settings for the opposing side, special
 * stone chances, and the enemy units, spells and champion it uses.
 */
using System.Collections.Generic;
using Minonix.Common.Interfaces;

namespace Minonix.Common.Models
{
    public class BattleWave : IBattleWave
    {
        public BattleWave() { }

        /// <summary>
        /// Id, MissionId, Order, AISettings and SpecialStoneChances are read from the source wave,
        /// while the five lists and the champion come from the caller, already converted to
        /// EnemyUnit, UserSpell and EnemyChampion. The two settings objects are assigned without
        /// being copied here.
        /// </summary>
        public BattleWave(IBattleWave wave, List<EnemyUnit> units, List<EnemyUnit> handUnits, List<EnemyUnit> fieldUnits, List<UserSpell> spells, List<UserSpell> handSpells, EnemyChampion champion)
        {
            Id = wave.Id;
            MissionId = wave.MissionId;
            Order = wave.Order;
            AISettings = wave.AISettings;
            SpecialStoneChances = wave.SpecialStoneChances;
            Units = units;
            HandUnits = handUnits;
            FieldUnits = fieldUnits;
            Spells = spells;
            HandSpells = handSpells;
            Champion = champion;
        }
 
        public int Id { get; set; }

        public int MissionId { get; set; }

        public int Order { get; set; }

        public AISettings AISettings { get; set; }

        public SpecialStoneChances SpecialStoneChances { get; set; }

        public List<EnemyUnit> Units { get; set; }

        public List<EnemyUnit> HandUnits { get; set; }

        public List<EnemyUnit> FieldUnits { get; set; }

        public List<UserSpell> Spells { get; set; }

        public List<UserSpell> HandSpells { get; set; }

        public EnemyChampion Champion { get; set; }
    }
}
