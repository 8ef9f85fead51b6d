/*
 * Flags enum with one bit per level, so levels combine: Log | Error is 5.
 */
using System;

namespace Minonix.Core.Logger
{
    [Flags]
    public enum LogLevel
    {
        Log     = 1 << 0,
        Warning = 1 << 1, 
        Error   = 1 << 2
    }
}
