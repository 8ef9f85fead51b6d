/*
 * Flags enum: All is Objects | Arrays, value 3, so it leaves out Auto (4).
 */
using System;

namespace Newtonsoft.Json
{
    [Flags]
    public enum TypeNameHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        Auto = 4,
        All = Objects | Arrays
    }
}
