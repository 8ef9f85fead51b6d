/*
 * Three journey trigger kinds, numbered from Open at 0 to ReachLevelOfHero at 2.
 */
namespace Minonix.Common.Types
{
    public enum JourneyTriggerType
    {
        Open,

        CompleteMission,

        ReachLevelOfHero
    }
}
