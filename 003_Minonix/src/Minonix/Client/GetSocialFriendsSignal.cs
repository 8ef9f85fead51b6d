using strange.extensions.signal.impl;

namespace Minonix.Client
{
    /// <summary>
    /// Asks to fetch the player's social friends.
    /// </summary>
    public sealed class GetSocialFriendsSignal : Signal { }
}
