/*
 * Logs the player into Facebook with the public profile and friends read permissions, then
 * publishes the user id and access token to SocialApiStatics. Call skips the login dialog when the
 * current session already holds both permissions. Otherwise the SDK's login result comes back
 * through HandleResult. Outcomes are reported through OnComplete, OnCancel or OnError, and a login
 * that grants fewer than both permissions counts as a cancel.
 */
using System.Collections.Generic;
using Minonix.Client.SocialNetwork.Core;
using Minonix.Client.SocialNetwork.Data.Statics;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Facebook.Unity;

namespace Minonix.Client.SocialNetwork.Facebook.Services
{
	public class FbLoginService : AbstractSocialService
	{
		private const string FB_PUBLIC_PROFILE = "public_profile";
		private const string FB_USER_FRIENDS = "user_friends";

		public FbLoginService ()
		{
		}

		public override void Call()
		{
			LogService.Log(this, LogType.Authentication, "Call facebook login service\n Is logged in: {0}", FB.IsLoggedIn);
			if (FB.IsLoggedIn)
			{
				AccessToken currentToken = AccessToken.CurrentAccessToken;
				// Only granted permissions that appear in _readPermissions are counted, so extra
				// permissions don't raise the total. For example, a grant of just public_profile
				// gives 1 < 2, which starts a new login request.
				int confirmedPermissions = 0;
				foreach (string permission in currentToken.Permissions)
				{
					if (_readPermissions.Contains(permission))
					{
						confirmedPermissions++;
					}
				}
				if (confirmedPermissions < _readPermissions.Count)
				{
					FB.LogInWithReadPermissions(_readPermissions, HandleResult);
				}
				else
				{
					LoggedIn();
				}
			}
			else
			{
				FB.LogInWithReadPermissions(_readPermissions, HandleResult);
			}
		}

		/// <summary>
		/// Sorts the SDK login result. A null result or an error goes to OnError. A user cancel or
		/// an empty raw result goes to OnCancel. A non-empty result is checked again for both
		/// permissions before LoggedIn runs.
		/// </summary>
		protected void HandleResult (IResult result)
		{
			if (result == null)
			{
				LogService.Error(this, LogType.Authentication, "Facebook handle result is null.");
				if (OnError != null)
				{
					OnError();
				}
				return;
			}
			if (result.Error != null)
			{
				LogService.Error(this, LogType.Authentication, "Facebook handle error: {0}", result.Error);
				if (OnError != null)
				{
					OnError();
				}
			}
			else if (result.Cancelled)
			{
				LogService.Warning(this, LogType.Authentication, "Facebook cancelled: {0}", result.RawResult);
				if (OnCancel != null)
				{
					OnCancel();
				}	
			}
			else if (!string.IsNullOrEmpty(result.RawResult))
			{
				AccessToken currentToken = AccessToken.CurrentAccessToken;
				int confirmedPermissions = 0;
				foreach (string permission in currentToken.Permissions)
				{
					if (_readPermissions.Contains(permission))
					{
						confirmedPermissions++;
					}
				}
				if (confirmedPermissions < _readPermissions.Count)
				{
					if (OnCancel != null)
					{
						OnCancel();
					}
				}
				else
				{
					LoggedIn();
				}
			}
			else
			{
				LogService.Warning(this, LogType.Authentication, "Facabook handle responce result is empty.");
				if (OnCancel != null)
				{
					OnCancel();
				}
			}
		}

		private void LoggedIn()
		{
			LogService.Log(this, LogType.Authentication, "Facebook logged in.");
			LogService.Log(
				this, 
				LogType.Authentication, 
				"Facebook user id: {0}\n Expiration timestamp: {1}", 
				global::Facebook.Unity.AccessToken.CurrentAccessToken.UserId,
				global::Facebook.Unity.AccessToken.CurrentAccessToken.ExpirationTime);
			SocialApiStatics.UserId = global::Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
			SocialApiStatics.AccessToken = global::Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;
			// Both values are required. If either is null or empty the login is reported as a
			// cancel and OnComplete never fires, even though the static fields have already been
			// overwritten.
			if (string.IsNullOrEmpty(SocialApiStatics.UserId) || string.IsNullOrEmpty(SocialApiStatics.AccessToken))
			{
				LogService.Warning(this, LogType.Authentication, "Uncorrect facebook user data. Id or access token are null.");
				if (OnCancel != null)
				{
					OnCancel();
				}
				return;
			}
			if (OnComplete != null)
			{
				OnComplete();
			}
		}

		protected void OnResult(IAppLinkResult result)
		{
			if (result == null)
			{
				LogService.Error(this, LogType.Authentication, "On result error: result is null.");
				return;
			}
			if (!string.IsNullOrEmpty(result.Url))
			{
				LogService.Log(this, LogType.Authentication, "Result url: {0}", result.Url);
			}
		}

		/// <summary>
		/// Shared by every instance. Its Count is the number of permissions a session must hold
		/// before it counts as logged in.
		/// </summary>
		static readonly List<string> _readPermissions = new List<string> 
		{ 
			FB_PUBLIC_PROFILE,
			FB_USER_FRIENDS
		};
	}
}
