/*
 * Twenty-three targeting patterns, implicitly numbered 0 to 22, each with a Description text; the
 * texts describe a field of six slots arranged in two rows of three.
 */
using System.ComponentModel;

namespace Minonix.Common.Types
{
	public enum PowerTarget
	{
		[Description("1 random target")]
		OneRandom,
		[Description("2 random targets")]
		TwoRandom,
		[Description("3 random targets")]
		ThreeRandom,
		[Description("4 random targets")]
		FourRandom,
		[Description("5 random targets")]
		FiveRandom,
		[Description("All 6 targets")]
		Aoe,
		/// <summary>
		/// Only OneSpecific's description mentions a random fallback when the player selects no
		/// target.
		/// </summary>
		[Description("1 specific target (player selected, otherwise random)")]
		OneSpecific,
		[Description("2 specific targets")]
		TwoSpecific,
		[Description("3 specific targets")]
		ThreeSpecific,
		[Description("4 specific targets")]
		FourSpecific,
		[Description("5 specific targets")]
		FiveSpecific,
		[Description("1 target in front")]
		OneInFront,
		[Description("1 target behind")]
		OneBehind,
		[Description("1 target above")]
		OneAbove,
		[Description("1 target below")]
		OneBelow,
		[Description("2 targets, one above, one below")]
		OneAboveOneBelow,
		[Description("3 targets on 1st row")]
		ThreeOnFirstRow,
		[Description("3 targets on 2nd row")]
		ThreeOnSecondRow,
		[Description("Cone (1 target in 1st row, 2-3 targets on 2nd row)")]
		Cone,
		/// <summary>
		/// Wave and ThreeOnFirstRow describe the same three 1st-row targets, and BackWave and
		/// ThreeOnSecondRow do the same for the 2nd row, yet each pair consists of distinct values.
		/// </summary>
		[Description("Wave (3 targets on 1st row)")]
		Wave,
		[Description("Back Wave (3 targets on 2nd row)")]
		BackWave,
		[Description("Spear (2 targets in the same line as the unit)")]
		Spear,
		[Description("Personal")]
		Personal
	}
}
