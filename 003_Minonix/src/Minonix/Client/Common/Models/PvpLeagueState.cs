/*
 * Four states for PvP league movement: up, down, calm, and a PvP win.
 */
namespace Minonix.Client.Common.Models
{
    public enum PvpLeagueState
    {
        Up,
        Down,
        Calm,
        PvpWin
    }
}
