using strange.extensions.signal.impl;

namespace Minonix.Client.Common
{
    /// <summary>
    /// Dispatched when the social friends list has been stored.
    /// </summary>
    public sealed class OnGetSocialFriendsSignal : Signal { }
}
