/*
 * Wraps HttpClient with JSON decoding. Each call builds a client for one URL and starts loading,
 * then later passes either the deserialized response to the success callback or an error message
 * to the failure callback. GET and POST follow the same decoding and error rules, and both default
 * to three retries and a wait value of 30000 that is passed to HttpClient.
 */
using System;
using Minonix.Network;
using Newtonsoft.Json;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;
using Extensions.AssetBundles;
using HeroesOfPuzzleStone;
using SuccessEventHandler = HeroesOfPuzzleStone.SuccessEventHandler;


namespace Minonix.Network
{
	public static class RestClient
	{
		static RestClient()
		{
			// Object references are preserved, so a payload may carry $id and $ref markers and
			// repeated objects decode to a single instance. Type names are not read from the JSON.
			SerializerSettings = new JsonSerializerSettings
			{
				PreserveReferencesHandling = PreserveReferencesHandling.All,
				TypeNameHandling = TypeNameHandling.None,
				TypeNameAssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple,
			};
		}

		private static readonly JsonSerializerSettings SerializerSettings;

		public static void GetRequestAsync<T>(string url, Action<T> callback, Action<string> failed, int retryCount = 3, float waitTime = 30000f) where T : class
		{
			var httpClient = new HttpClient(url,
				(client, text, bytes, headers) =>
				{
					T result = null;
					try
					{
						LogService.Log(typeof(RestClient), LogType.Network, "Json: {0}", text);
						// The raw JSON is logged before parsing, so malformed responses can be
						// seen in the network log.
						result = JsonConvert.DeserializeObject<T>(text, SerializerSettings);
					}
					catch (Exception e)
					{
						LogService.Error(typeof(RestClient), LogType.Network, "Couldn't deserialize to {0}: {1}", typeof(T), e.Message);
						// When a failure callback is given, a parse error stops here. Without one,
						// execution falls through and the success callback receives null.
						if (failed != null)
						{
							failed(e.Message);
							return;
						}
					}

					if (callback != null)
					{
						callback(result);
					}
				},
				(client, f) =>
				{
					// Transport failures pass HttpClient's message through unchanged; nothing is
					// logged at this point.
					if (failed != null)
					{
						failed(f);
					}
				},
				retryCount,
				waitTime);

			// No request is sent until Load is called.
			httpClient.Load();
		}

		public static void PostRequestAsync<T>(string url, object data, Action<T> callback, Action<string> failed, int retryCount = 3, float waitTime = 30000f) where T : class
		{
			var httpClient = new HttpClient(url, data,
				(client, text, bytes, headers) =>
				{
					T result = null;
					try
					{
						LogService.Log(typeof(RestClient), LogType.Network, "Json: {0}", text);
						result = JsonConvert.DeserializeObject<T>(text, SerializerSettings);
					}
					catch (Exception e)
					{
						LogService.Error(typeof(RestClient), LogType.Network, "Couldn't deserialize to {0}: {1}", typeof(T), e.Message);

						// Same rule as in GetRequestAsync: without a failure callback, a parse
						// error leads to the success callback receiving null.
						if (failed != null)
						{
							failed(e.Message);
							return;
						}
					}

					if (callback != null)
					{
						callback(result);
					}
				},
				(client, f) =>
				{
					if (failed != null)
					{
						failed(f);
					}
				},
				retryCount,
				waitTime);

			httpClient.Load();
		}
	}
}
