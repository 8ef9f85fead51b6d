// Stand-in for the Facebook SDK, written from the program's calls: no Facebook here. Init succeeds; a login
// signs in one fixed local user (the same id, name and token on every start, so two devices can share it),
// kept in the device's player prefs until LogOut; the Graph API answers for that user (its id and name, an
// empty friends list, a blank picture) and leaves other users out; an app request (invite, gift) comes back
// as sent to no one.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface IGraphResult : IResult
	{
		UnityEngine.Texture2D Texture { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
		IEnumerable<string> To { get; }
	}

	public interface IAppLinkResult : IResult
	{
		string Url { get; }
	}

	internal class Result : IGraphResult, ILoginResult, IAppLinkResult, IAppRequestResult
	{
		public string Error { get; set; }
		public bool Cancelled { get { return false; } }
		public string RawResult { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public string Url { get { return null; } }
		public IEnumerable<string> To { get; set; }
		public UnityEngine.Texture2D Texture { get; set; }
	}

	public static class Utilities
	{
		/// <summary>The value of the key when it is there and of type T.</summary>
		public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
		{
			object found;
			if (dictionary.TryGetValue(key, out found) && found is T)
			{
				value = (T)found;
				return true;
			}

			value = default(T);
			return false;
		}
	}

	public class AccessToken
	{
		/// <summary>The local user's token after a login, kept in the device's player prefs as the SDK keeps it; null before it and after LogOut.</summary>
		public static AccessToken CurrentAccessToken
		{
			get
			{
				var permissions = UnityEngine.PlayerPrefs.GetString(FB.LoginKey);
				return string.IsNullOrEmpty(permissions) ? null : new AccessToken { UserId = FB.LocalUserId, TokenString = FB.LocalToken, ExpirationTime = DateTime.UtcNow.AddDays(60), Permissions = permissions.Split(',') };
			}
		}

		public string TokenString { get; private set; }
		public string UserId { get; private set; }
		public DateTime ExpirationTime { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }
	}

	public static class FacebookSettings
	{
		public static bool Cookie { get { return true; } }
		public static bool Logging { get { return true; } }
		public static bool Status { get { return true; } }
		public static bool Xfbml { get { return false; } }
		public static bool FrictionlessRequests { get { return true; } }
	}

	public static class FB
	{
		/// <summary>The one local user a login signs in.</summary>
		public const string LocalUserId = "100000000000001";
		public const string LocalUserName = "Local Player";
		internal const string LocalToken = "local-access-token";

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }
		internal const string LoginKey = "FacebookStandInLogin";

		public static void Init(string appId = null, bool cookie = true, bool logging = true, bool status = true, bool xfbml = false,
			bool frictionlessRequests = true, string authResponse = null, string javascriptSDKLocale = "en_US",
			HideUnityDelegate onHideUnity = null, InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		/// <summary>Signs in the local user with the permissions asked for.</summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			UnityEngine.PlayerPrefs.SetString(LoginKey, string.Join(",", permissions ?? new string[0]));
			UnityEngine.PlayerPrefs.Save();
			if (callback != null)
				callback(new Result
				{
					RawResult = "{\"user_id\":\"" + LocalUserId + "\",\"access_token\":\"" + LocalToken + "\"}",
					ResultDictionary = new Dictionary<string, object> { { "user_id", LocalUserId }, { "access_token", LocalToken } }
				});
		}

		public static void ActivateApp()
		{
		}

		public static void LogOut()
		{
			UnityEngine.PlayerPrefs.DeleteKey(LoginKey);
			UnityEngine.PlayerPrefs.Save();
		}

		/// <summary>Sent to no one: there are no friends here to pick.</summary>
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			if (callback != null) callback(new Result { RawResult = "{}", ResultDictionary = new Dictionary<string, object>(), To = new string[0] });
		}

		/// <summary>
		/// Answers "/me?fields=...", "/?fields=...&ids=...", "/{id}?fields=..." and "/{id}/picture?..." for the logged-in
		/// local user: its id and name, empty friends and invitable friends, a blank picture; other users are left out.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			if (callback == null) return;
			if (!IsLoggedIn)
			{
				callback(new Result { Error = "Not logged in", RawResult = string.Empty, ResultDictionary = new Dictionary<string, object>() });
				return;
			}
			var path = query.Split('?')[0].Trim('/');
			var parameters = new Dictionary<string, string>();
			foreach (var pair in (query.Contains("?") ? query.Substring(query.IndexOf('?') + 1) : string.Empty).Split('&'))
				if (pair.Contains("=")) parameters[pair.Substring(0, pair.IndexOf('='))] = pair.Substring(pair.IndexOf('=') + 1);
			var answer = new Dictionary<string, object>();
			string ids;
			if (path.Length == 0 && parameters.TryGetValue("ids", out ids))
			{
				if (Array.IndexOf(ids.Split(','), LocalUserId) >= 0) answer[LocalUserId] = LocalUser();
			}
			else if (path == "me" || path == LocalUserId)
			{
				answer = LocalUser();
				answer["friends"] = new Dictionary<string, object> { { "data", new List<object>() } };
				answer["invitable_friends"] = new Dictionary<string, object> { { "data", new List<object>() } };
			}
			else if (path == LocalUserId + "/picture" || path == "me/picture")
			{
				int width, height;
				int.TryParse(parameters.TryGetValue("width", out ids) ? ids : "50", out width);
				int.TryParse(parameters.TryGetValue("height", out ids) ? ids : "50", out height);
				callback(new Result { RawResult = string.Empty, ResultDictionary = answer, Texture = new UnityEngine.Texture2D(width, height) });
				return;
			}
			else
			{
				callback(new Result { Error = "Unknown user: " + path, RawResult = string.Empty, ResultDictionary = answer });
				return;
			}
			callback(new Result { RawResult = System.Text.Json.JsonSerializer.Serialize(answer), ResultDictionary = answer });
		}

		private static Dictionary<string, object> LocalUser()
		{
			return new Dictionary<string, object> { { "id", LocalUserId }, { "name", LocalUserName } };
		}
	}
}
