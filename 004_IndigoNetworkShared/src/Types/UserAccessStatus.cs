/*
 * Lists user access states with explicit integer values 0 through 3.
 */
namespace Indigo.Network.Shared.Types
{
    public enum UserAccessStatus
    {
        Allowed = 0,
        Denied = 1,
        Banned = 2,
        Concurrent = 3
    }
}
