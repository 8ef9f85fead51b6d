using System;

namespace Minonix.Client.SocialNetwork.Core
{
    /// <summary>
    /// One call to the social network that ends in OnComplete, OnCancel or OnError.
    /// </summary>
    public abstract class AbstractSocialService
    {
        public Action OnComplete { get; set; }

        public Action OnCancel { get; set; }

        public Action OnError { get; set; }

        public abstract void Call();
    }
}
