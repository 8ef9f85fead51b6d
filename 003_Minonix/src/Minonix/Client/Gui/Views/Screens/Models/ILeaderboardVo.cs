/*
 * Carries one leaderboard row: an identifier, position, name, level and score, and whether the row
 * is the user's. Every property is settable.
 */
namespace Minonix.Client.Gui.Views.Screens.Models
{
    public interface ILeaderboardVo
    {
        string Identifier { get; set; }
        int Position { get; set; }
        bool IsUser { get; set; }
        string Name { get; set; }
        int Level { get; set; }
        int Score { get; set; }
    }
}
