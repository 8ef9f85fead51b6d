/*
 * Record of a resolved skill for the battle log. It holds the skill, its targets split into
 * champion, guardian and spell arrays, the effect type, and exactly one holder. The two public
 * constructors pick the holder kind by overload and reject a null holder. Both chain to a private
 * constructor that sets the shared fields and nulls both holders, so the holder not chosen stays
 * null.
 */
using System;
using Minonix.Client.Battle.Type;
using Minonix.Client.Common.Models;
using Motor.Model;

namespace Minonix.Client.Battle.BattleLog.Events.Models
{
	public class SkillResolvedEventModel : BaseEventModel
	{
        public readonly Skill Skill;
        public readonly GameChampion ChampionSkillHolder;
        public readonly GameUnit GuardianSkillHolder;

        public readonly GameChampion[] TargetChampions;
        public readonly GameUnit[] TargetGuardians;
        public readonly GameSpell[] TargetSpells;

        public readonly EffectType EffectType;

        public SkillResolvedEventModel(
			BattleFieldSide side,
            Skill skill,
            GameChampion championSkillHolder,
            GameChampion[] targetChampions,
            GameUnit[] targetGuardians,
            GameSpell[] targetSpells,
            EffectType effectType)
            :this(side, skill, targetChampions, targetGuardians, targetSpells, effectType)
        {
            // Enforces that one holder is always set. The chained constructor has already run when
            // this throws; target arrays get no such check.
            if (championSkillHolder == null)
                throw new ArgumentNullException("championSkillHolder");

            ChampionSkillHolder = championSkillHolder;
        }

        public SkillResolvedEventModel(
            BattleFieldSide side,
            Skill skill,
            GameUnit guardianSkillHolder,
            GameChampion[] targetChampions,
            GameUnit[] targetGuardians,
            GameSpell[] targetSpells,
            EffectType effectType)
            : this(side, skill, targetChampions, targetGuardians, targetSpells, effectType)
        {
            // Same rule for a guardian holder; ChampionSkillHolder stays null on this path.
            if (guardianSkillHolder == null)
                throw new ArgumentNullException("guardianSkillHolder");

            GuardianSkillHolder = guardianSkillHolder;
        }

        /// <summary>
        /// Private, so a model cannot be built without a holder.
        /// </summary>
        private SkillResolvedEventModel(
            BattleFieldSide side,
            Skill skill,
            GameChampion[] targetChampions,
            GameUnit[] targetGuardians,
            GameSpell[] targetSpells,
            EffectType effectType)
            : base(side)
        {
            ChampionSkillHolder = null;
            GuardianSkillHolder = null;

            Skill = skill;
            TargetChampions = targetChampions;
            TargetGuardians = targetGuardians;
            TargetSpells = targetSpells;
            EffectType = effectType;
        }
    }
}
