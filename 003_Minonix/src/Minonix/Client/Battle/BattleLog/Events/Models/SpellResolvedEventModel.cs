/*
 * Battle-log record of a resolved spell card: the spell, its targets split into champion, guardian
 * and spell arrays, and the effect type. Each field is assigned as passed and no argument is
 * checked, so any may be null.
 */
using Minonix.Client.Battle.Type;
using Minonix.Client.Common.Models;

namespace Minonix.Client.Battle.BattleLog.Events.Models
{
    public class SpellResolvedEventModel : BaseEventModel
    {
        public readonly GameSpell Spell;
        public readonly GameChampion[] TargetChampions;
        public readonly GameUnit[] TargetGuardians;
        public readonly GameSpell[] TargetSpells;
        public readonly EffectType EffectType;

        public SpellResolvedEventModel(
            BattleFieldSide side,
			GameSpell spell,
            GameChampion[] targetChampions,
            GameUnit[] targetGuardians,
            GameSpell[] targetSpells,
            EffectType effectType)
            : base(side)
        {
            Spell = spell;
            TargetGuardians = targetGuardians;
            TargetChampions = targetChampions;
            TargetSpells = targetSpells;
            EffectType = effectType;
        }
    }
}
