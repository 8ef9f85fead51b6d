using System.Collections.Generic;
using Minonix.Client.SocialNetwork.Data.Models;

namespace Minonix.Client.SocialNetwork.Interfaces
{
    /// <summary>
    /// The logged-in social user, the friends who play the game and the friends who can be
    /// invited.
    /// </summary>
    public interface IFriendManager
    {
        IUserVO User { get; set; }

        List<IInvitableUserVo> AppFriends { get; set; }

        List<string> AppFriendsIds { get; }

        List<IInvitableUserVo> InvitableFriends { get; set; }

        string GetFriendNameById(string id);

        void UpdateInvitableFriends();

        void SaveInvitableFriendsNames(string names);
    }
}
