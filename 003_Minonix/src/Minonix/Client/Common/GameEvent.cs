/*
 * Names game events for leaderboards, boss data, the end of each battle kind, revenge, mission
 * restart and deck improvement.
 */
namespace Minonix.Client.Common
{
    public enum GameEvent
    {
        GetPvpLeaderboardFriends,
        GetPvpLeaderboardTop,
        GetPvpLeaderboardMyLeague,
        GetBossTopPlayers,
        GetBossRewards,
        PvpBattleEnd,
        PveBattleEnd,
        SpecialMissionBattleEnd,
        ClanBattleEnd,
        PvpRevenge,
        RestartMission,
        ImproveDeck
    }
}
