/*
 * Three attack kinds, explicitly numbered Slash 0, Range 1 and Bash 2.
 */
using System;

namespace Minonix.Common.Types
{
    public enum UnitAttackType
    {
        Slash = 0,
        Range = 1,
        Bash = 2
    }
}
