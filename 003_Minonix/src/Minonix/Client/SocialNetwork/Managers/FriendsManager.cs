using System.Collections.Generic;
using Minonix.Client.SocialNetwork.Data.Models;
using Minonix.Client.SocialNetwork.Interfaces;
using UnityEngine;

namespace Minonix.Client.SocialNetwork.Managers
{
    /// <summary>
    /// Holds what the last user-and-friends request returned. Invited friends are remembered by
    /// name in PlayerPrefs, because invitable ids change between requests.
    /// </summary>
    public class FriendsManager : IFriendManager
    {
        private const string InvitedFriendsNamesKey = "InvitedFriendsNames";

        public FriendsManager()
        {
            AppFriends = new List<IInvitableUserVo>();
            InvitableFriends = new List<IInvitableUserVo>();
        }

        public IUserVO User { get; set; }

        public List<IInvitableUserVo> AppFriends { get; set; }

        public List<IInvitableUserVo> InvitableFriends { get; set; }

        public List<string> AppFriendsIds
        {
            get { return AppFriends.ConvertAll(friend => friend.Id); }
        }

        /// <summary>
        /// An id that is no app friend gives an empty name.
        /// </summary>
        public string GetFriendNameById(string id)
        {
            var friend = AppFriends.Find(f => f.Id == id);
            return friend != null ? friend.Name : string.Empty;
        }

        public void UpdateInvitableFriends()
        {
            var invitedNames = PlayerPrefs.GetString(InvitedFriendsNamesKey, string.Empty);
            foreach (var friend in InvitableFriends)
            {
                friend.IsInvitedAlready = !string.IsNullOrEmpty(friend.Name) && invitedNames.Contains(friend.Name);
            }
        }

        public void SaveInvitableFriendsNames(string names)
        {
            PlayerPrefs.SetString(InvitedFriendsNamesKey, PlayerPrefs.GetString(InvitedFriendsNamesKey, string.Empty) + names);
            PlayerPrefs.Save();
        }
    }
}
