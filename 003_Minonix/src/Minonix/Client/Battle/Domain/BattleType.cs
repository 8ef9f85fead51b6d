/*
 * Names battle kinds; Campaign is pinned to zero, so it is the default.
 */
namespace Minonix.Client.Battle.Domain
{
    public enum BattleType
    {
        Campaign = 0,
        Pvp,
        PvpAi,
        ClanBoss
    }
}
