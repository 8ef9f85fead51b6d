// Stand-in for Google Play Games, written from the program's calls: no Google Play here. Activate makes it the
// social platform; Authenticate (and Social.localUser.Authenticate) signs in one fixed local player, an id and
// a name, kept in the device's player prefs until SignOut, and gives a server auth code for it; the silent
// Authenticate signs in only that kept player.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
		Success = 0,
		SignInRequired = 4
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public const string LocalPlayerId = "g01234567890123456789";
		public const string LocalPlayerName = "Local Player";
		private const string SignedInKey = "PlayGamesStandInSignedIn";

		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public static PlayGamesPlatform Activate()
		{
			UnityEngine.Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get; private set; }
		public string id { get { return authenticated ? LocalPlayerId : string.Empty; } }
		public string userName { get { return authenticated ? LocalPlayerName : string.Empty; } }

		public void Authenticate(Action<bool> callback)
		{
			Authenticate(callback, false);
		}

		public void Authenticate(Action<bool> callback, bool silent = false)
		{
			authenticated = !silent || UnityEngine.PlayerPrefs.GetInt(SignedInKey, 0) == 1;
			UnityEngine.PlayerPrefs.SetInt(SignedInKey, authenticated ? 1 : 0);
			UnityEngine.PlayerPrefs.Save();
			callback(authenticated);
		}

		public void GetServerAuthCode(Action<CommonStatusCodes, string> callback)
		{
			if (authenticated)
				callback(CommonStatusCodes.Success, "local-auth-code");
			else
				callback(CommonStatusCodes.SignInRequired, null);
		}

		public void SignOut()
		{
			authenticated = false;
			UnityEngine.PlayerPrefs.DeleteKey(SignedInKey);
			UnityEngine.PlayerPrefs.Save();
		}
	}
}
