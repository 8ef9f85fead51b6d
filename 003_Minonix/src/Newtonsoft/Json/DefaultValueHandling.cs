/*
 * Flags enum: Include is 0, and IgnoreAndPopulate is Ignore | Populate, value 3.
 */
using System;

namespace Newtonsoft.Json {
    [Flags]
    public enum DefaultValueHandling {
        Include = 0,
        Ignore = 1,
        Populate = 2,
        IgnoreAndPopulate = Ignore | Populate
    }
}
