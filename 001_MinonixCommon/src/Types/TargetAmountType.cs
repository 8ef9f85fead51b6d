/*
 * Three target amount kinds: Specific at 0, Random at 1 and All at 2.
 */
using System;

namespace Minonix.Common.Types
{
    public enum TargetAmountType
    {
        Specific = 0,
        Random = 1,
        All = 2
    }
}
