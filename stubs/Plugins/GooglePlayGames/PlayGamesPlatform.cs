// Stand-in for Google Play Games, written from the program's calls: sign-in is not available here,
// so Authenticate reports false and no server auth code is given.
using System;
using GooglePlayGames.BasicApi;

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
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		public void Authenticate(Action<bool> callback, bool silent = false)
		{
			callback(false);
		}

		public void GetServerAuthCode(Action<CommonStatusCodes, string> callback)
		{
			callback(CommonStatusCodes.SignInRequired, null);
		}

		public void SignOut()
		{
		}
	}
}
