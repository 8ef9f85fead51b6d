/*
 * Applies a partial update to the user's currencies: Dust, Coins, Energy and Gems are each
 * nullable in the response. Only those that carry a value are passed to the matching Change, so an
 * absent field keeps its current value. Name, MaxEnergy and the energy refiller are not touched
 * here.
 */
using Minonix.Client.Core;
using Minonix.Network;
using Minonix.Network.Responses;
using UnityEngine;

namespace Minonix.Client.Network.Handlers
{
    public class UserUpdateHandler : BaseHandler<UserUpdateResponse>
    {
        protected override void Process(UserUpdateResponse message)
        {
            Debug.Log("UserUpdateHandler");
            if (message.Dust.HasValue)
            {
                App.UserInfo.Dust.Change(message.Dust.Value);
            }
            if (message.Coins.HasValue)
            {
                App.UserInfo.Coins.Change(message.Coins.Value);
            }
            if (message.Energy.HasValue)
            {
                App.UserInfo.Energy.Change(message.Energy.Value);
            }
            if (message.Gems.HasValue)
            {
                App.UserInfo.Gems.Change(message.Gems.Value);
            }
        }
    }
}
