/*
 * On a reference loop, raise an error (0), ignore it (1) or serialize it (2).
 */
namespace Newtonsoft.Json
{
    public enum ReferenceLoopHandling
    {
        Error = 0,
        Ignore = 1,
        Serialize = 2
    }
}
