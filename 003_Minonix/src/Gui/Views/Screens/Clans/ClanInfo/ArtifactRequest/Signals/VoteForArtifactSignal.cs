/*
 * Carries the RequestId of the artifact request the player votes for.
 */
using Motor.Shared;
using strange.extensions.signal.impl;

namespace Gui.Views.Screens.Clans.ClanInfo.ArtifactRequest.Signals
{
    public sealed class VoteForArtifactSignal : Signal<ObjectId>
    {
    }
}
