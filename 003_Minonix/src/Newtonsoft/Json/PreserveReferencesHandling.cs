/*
 * Flags enum: None is 0, and All is Arrays | Objects, value 3.
 */
using System;

namespace Newtonsoft.Json
{
    [Flags]
    public enum PreserveReferencesHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        All = Arrays | Objects
    }
}
