// Stand-in for the Facebook SDK, written from the program's calls: no Facebook here, so Init calls
// back with the SDK not initialized, nobody is logged in, a login comes back cancelled with an error
// and Graph API calls and app requests come back with an error.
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

	internal class UnavailableResult : IGraphResult, ILoginResult, IAppLinkResult, IAppRequestResult
	{
		public string Error { get { return "Facebook is not available"; } }
		public bool Cancelled { get { return true; } }
		public string RawResult { get { return string.Empty; } }
		public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
		public string Url { get { return null; } }
		public IEnumerable<string> To { get { return null; } }
		public UnityEngine.Texture2D Texture { get { return null; } }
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
		/// <summary>Always null: nobody is logged in.</summary>
		public static AccessToken CurrentAccessToken { get { return null; } }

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
		public static bool IsInitialized { get { return false; } }
		public static bool IsLoggedIn { get { return false; } }

		/// <summary>Calls back at once; the SDK stays uninitialized.</summary>
		public static void Init(string appId = null, bool cookie = true, bool logging = true, bool status = true, bool xfbml = false,
			bool frictionlessRequests = true, string authResponse = null, string javascriptSDKLocale = "en_US",
			HideUnityDelegate onHideUnity = null, InitDelegate onInitComplete = null)
		{
			if (onInitComplete != null) onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			if (callback != null) callback(new UnavailableResult());
		}

		public static void ActivateApp()
		{
		}

		public static void LogOut()
		{
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			if (callback != null) callback(new UnavailableResult());
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			if (callback != null) callback(new UnavailableResult());
		}
	}
}
