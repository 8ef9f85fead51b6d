/*
 * Requirement level for a member: Default (0), AllowNull (1) or Always (2).
 */
namespace Newtonsoft.Json
{
    public enum Required
    {
        Default = 0,
        AllowNull = 1,
        Always = 2
    }
}
