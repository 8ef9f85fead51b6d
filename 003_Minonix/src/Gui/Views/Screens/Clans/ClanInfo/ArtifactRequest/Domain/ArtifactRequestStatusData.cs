/*
 * Holds VotesLeft, which the status view's ApplyModel writes into its text.
 */
namespace Gui.Views.Screens.Clans.ClanInfo.ArtifactRequest.Domain
{
    public sealed class ArtifactRequestStatusData
    {
        public int VotesLeft { get; set; }
    }
}
