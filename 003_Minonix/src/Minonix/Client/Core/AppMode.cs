/*
 * Selects how the app runs. Unknown is 0, so it is the value of any AppMode field that has not
 * been set.
 */
namespace Minonix.Client.Core
{
    public enum AppMode
    {
        Unknown,
        Online,
        MissionTest
    }
}
