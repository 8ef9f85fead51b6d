/*
 * Opt-out (0) or opt-in (1) choice of which members get serialized.
 */
namespace Newtonsoft.Json
{
    public enum MemberSerialization
    {
        OptOut = 0,
        OptIn = 1
    }
}
