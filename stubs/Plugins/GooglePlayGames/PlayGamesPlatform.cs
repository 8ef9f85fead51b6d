// Stand-in for Google Play Games, written from the program's calls: no Google Play here. Activate makes it the
// social platform; the interactive Authenticate (and Social.localUser.Authenticate) shows the account picker, a
// root object "GooglePlayAccountPicker" with two buttons: "GooglePlayAccount" signs in one fixed local player (an
// id and a name), kept in the device's player prefs until SignOut, and "GooglePlayCancel" declines; the callback
// waits for that tap. The silent Authenticate signs in only the kept player. GetServerAuthCode gives a code for it.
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
			if (silent)
			{
				Answer(callback, UnityEngine.PlayerPrefs.GetInt(SignedInKey, 0) == 1);
				return;
			}
			// The account picker stands over every scene until the player picks the account or cancels.
			var picker = new UnityEngine.GameObject("GooglePlayAccountPicker");
			UnityEngine.Object.DontDestroyOnLoad(picker);
			foreach (var account in new[] { true, false })
			{
				var button = new UnityEngine.GameObject(account ? "GooglePlayAccount" : "GooglePlayCancel").AddComponent<UnityEngine.UI.Button>();
				button.transform.SetParent(picker.transform, false);
				button.onClick.AddListener(() =>
				{
					UnityEngine.Object.Destroy(picker);
					Answer(callback, account);
				});
			}
		}

		private void Answer(Action<bool> callback, bool signedIn)
		{
			authenticated = signedIn;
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
