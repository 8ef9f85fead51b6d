/*
 * Extends IUserVO with selection, already-invited and silhouette flags plus a photo URL getter.
 */
namespace Minonix.Client.SocialNetwork.Data.Models
{
	public interface IInvitableUserVo : IUserVO
	{
		bool IsSelected
		{
			get;
			set;
		}

		bool IsInvitedAlready
		{
			get;
			set;
		}

		bool IsSilhouette
		{
			get;
			set;
		}

		string GetPhotoUrl();
	}
}
