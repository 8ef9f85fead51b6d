/*
 * Fetches one user's 128 by 128 profile picture through the Facebook Graph API. Call starts the
 * asynchronous request. Only a successful callback stores the texture and raises OnComplete, so
 * Texture stays null until then.
 */
using Minonix.Client.SocialNetwork.Core;
using Minonix.Client.SocialNetwork.Facebook.Utils;
using Facebook.Unity;
using UnityEngine;

namespace Minonix.Client.SocialNetwork.Facebook.Services
{
	public class FbLoadFriendImageService : AbstractSocialService
	{
		private const int PIC_WIDTH = 128;
		private const int PIC_HEIGHT = 128;

		public FbLoadFriendImageService(string userId)
		{
			_userId = userId;
		}

		public Texture Texture
		{
			get
			{
				return _texture;
			}
		}

		public override void Call()
		{
			FB.API(query: FbGraphUtil.GetPictureQuery(userId: _userId, width: PIC_WIDTH, height: PIC_HEIGHT), method: HttpMethod.GET, callback: delegate(IGraphResult result)
			{
				// An error or a missing texture only logs and returns, so the caller gets no
				// callback at all.
				if (result.Error != null)
				{
					Debug.LogError(result.Error + ": for friend " + _userId);
					return;
				}
				if (result.Texture == null)
				{
					Debug.Log("LoadFriendImg: No Texture returned");
					return;
				}
				_texture = result.Texture;
				if (OnComplete != null)
				{
					OnComplete();
				}
			});
		}

		private string _userId;
		private Texture _texture;
	}
}
