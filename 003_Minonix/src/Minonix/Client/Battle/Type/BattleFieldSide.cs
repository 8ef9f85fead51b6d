/*
 * Battlefield sides; None is zero, the default value.
 */
using System;

namespace Minonix.Client.Battle.Type
{
    public enum BattleFieldSide
    {
        None = 0,
        Left,
        Right
    }
}
