/*
 * Spell effect kinds with explicit numbers in two runs: 0 to 16 with no gaps, then 1000 to 1003.
 * Each Description gives a verb or phrase for the effect.
 */
using System.ComponentModel;

namespace Minonix.Common.Types
{
    public enum SpellEffectType
    {
		[Description("Give")]
        ATK = 0,

        /// <summary>
        /// ReduceATK's description is empty, unlike that of every other member.
        /// </summary>
        [Description("")]
        ReduceATK = 1,

		[Description("Deal")]
        DMG = 2,

		[Description("Give")]
        HP = 3,
		
        [Description("Command to attack")]
        Command = 4,
		
        [Description("Move")]
        Move = 5,
		
        [Description("Poison")]
        Poison = 6,
		
        [Description("Protect")]
        Protection = 7,
		
        [Description("Deflect")]
        Deflect = 8,
		
        [Description("Conter attack")]
        ConterAttack = 9,
		
        [Description("Freeze")]
        Freeze = 10,
		
        [Description("Add")]
        Mana = 11,

		/// <summary>
		/// ReduceMana and Remove share the description Remove, and ATK, HP, Spell and
		/// ProtectionFromSpell all read Give, so a description alone does not identify a member.
		/// </summary>
		[Description("Remove")]
        ReduceMana = 12,
		
        [Description("Create")]
        Create = 13,
		
        [Description("Remove")]
        Remove = 14,

		[Description("Chill")]
        Chill = 15,

		[Description("Reshuffle")]
		Reshuffle = 16,

		[Description("Give")]
		Spell = 1000,

		[Description("Give")]
		ProtectionFromSpell = 1001,

		[Description("Critical Hit")]
		CriticalHit = 1002,

		[Description("Discard all spell effects for")]
		Silence = 1003,
    }
}
