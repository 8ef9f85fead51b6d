/*
 * Wraps an invitable social user as an FbUserFriendVO by copying its identity and selection flags,
 * and adds a FacebookUser reference and a daily gift-received flag.
 */
using Minonix.Client.SocialNetwork.Data.Models;
using Minonix.Client.SocialNetwork.Facebook.Models;
using Motor.Protocol.Statistics;

namespace Minonix.Client.Common.Models
{
    public class HeroesFbUserVo : FbUserFriendVO
    {
        public FacebookUser FacebookUser { get; set; }

        public bool IsReceiveGiftToDay { get; set; }

        /// <summary>
        /// The base constructor runs first, so these five copied values overwrite whatever it set.
        /// </summary>
        public HeroesFbUserVo(IInvitableUserVo invitableUserVo) : base()
        {
            Id = invitableUserVo.Id;
            Name = invitableUserVo.Name;
            IsInvitedAlready = invitableUserVo.IsInvitedAlready;         
            IsSelected = invitableUserVo.IsSelected;         
            IsSilhouette = invitableUserVo.IsSilhouette;         
        }
    }
}
