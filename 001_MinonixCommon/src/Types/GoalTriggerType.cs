/*
 * Twenty-two goal trigger kinds, implicitly numbered from ReachChampionLevel at 0 to
 * CollectSpecificSpell at 21; inserting a member shifts every later number, which matters wherever
 * the numbers are stored.
 */
namespace Minonix.Common.Types
{
	public enum GoalTriggerType
    {
        ReachChampionLevel,
        
		CollectUnits,

        CollectSpells,
        
		CompleteMission,

        UpgradeUnits,

        CollectArtifacts,

        CollectCoins,

        CollectGems,

        UseObelisk,

        EvolveUnits,

        SellUnits,

        Login,

        CompleteMissionWithoutDeadGuardians,

        CreateStoneCombos,

        UseSpell,

        CompleteMissionWithoutSpells,

        CompleteMissionInRounds,

        CompleteMissionWithFaction,

        CompleteMissionInTime,

        CompleteMissionXTimes,

        CollectSpecificUnit,

        CollectSpecificSpell
    }
}
