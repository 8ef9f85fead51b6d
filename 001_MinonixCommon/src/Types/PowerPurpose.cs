/*
 * Three target groups: Friends at 0, Hostiles at 1 and All at 2.
 */
namespace Minonix.Common.Types
{
    public enum PowerPurpose
    {
        Friends,
        Hostiles,
        All
    }
}
