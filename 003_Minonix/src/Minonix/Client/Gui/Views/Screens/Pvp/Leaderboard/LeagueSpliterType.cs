/*
 * Marks where a leaderboard row splits leagues: no split, the previous league or the next league.
 */
namespace Minonix.Client.Gui.Views.Screens.Pvp.Leaderboard
{
    public enum LeagueSpliterType
    {
        None,
        Previous,
        Next
    }
}
