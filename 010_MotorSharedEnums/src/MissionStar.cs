/*
 * Bit flags for earned stars; First|Third combines to 5, and None is 0.
 */
using System;

namespace Motor.Shared.Enums
{
	[Flags]
	public enum MissionStar {
		None = 0,
		First = 1,
		Second = 2,
		Third = 4
	}
}
