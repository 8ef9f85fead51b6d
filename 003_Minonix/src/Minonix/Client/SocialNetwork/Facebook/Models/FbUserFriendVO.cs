using Minonix.Client.SocialNetwork.Data.Models;
using Minonix.Client.SocialNetwork.Data.Statics;

namespace Minonix.Client.SocialNetwork.Facebook.Models
{
    /// <summary>
    /// A Facebook friend; without a photo url of its own the picture comes from the user id.
    /// </summary>
    public class FbUserFriendVO : IInvitableUserVo
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string PhotoUrl { get; set; }

        public bool IsSelected { get; set; }

        public bool IsInvitedAlready { get; set; }

        public bool IsSilhouette { get; set; }

        public string GetPhotoUrl()
        {
            return string.IsNullOrEmpty(PhotoUrl) ? SocialApiStatics.GetFbPhotoUrl(Id) : PhotoUrl;
        }
    }
}
