/*
 * On a missing member, either ignore it (0) or raise an error (1).
 */
namespace Newtonsoft.Json
{
    public enum MissingMemberHandling
    {
        Ignore = 0,
        Error = 1
    }
}
