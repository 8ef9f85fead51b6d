/*
 * Single-member enum; Default is 0 and so is also the default value.
 */
namespace Minonix.Common.Types
{
    public enum MissionMarkerType
    {
        Default
    }
}
