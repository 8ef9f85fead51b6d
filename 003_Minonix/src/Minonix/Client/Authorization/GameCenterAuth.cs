/*
 * Game Center provider for iOS. It authenticates Social.localUser, and when a user id is present
 * it calls a native setup routine and starts a coroutine on the global runner. The coroutine polls
 * the native side for identity-verification fields. Once a signature appears, the coroutine reads
 * the signature, public key URL, timestamp, salt and bundle id. It reports success with all of
 * them, or a failure naming the first one that is missing.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Assets.Scripts.Common;
using Minonix.Client.Core.Singleton;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Protocol.Authentication;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Authorization
{
	public sealed class GameCenterAuth : IAuth
	{
		private const float WaitTime = 5.0f;

		/// <summary>
		/// "__Internal" binds these to native code linked into the iOS player binary.
		/// </summary>
		[DllImport("__Internal", EntryPoint = "_GameCenterSetup")]
		static extern bool _GameCenterSetup();

		[DllImport("__Internal", EntryPoint = "_GameCenterGetKey")]
		static extern string _GameCenterGetKey(string key);

		/// <summary>
		/// Accumulated polling time, reset at the start of each GetAuthInfo run and compared
		/// against WaitTime.
		/// </summary>
		private float _waitTime;

		public float Timeout
		{
			get { return 30.0f; }
		}

		public void Authenticate(Action<AuthenticationData> succeed, Action<string> failed)
		{
			LogService.Log(this, LogType.Authentication, "ShowDefaultAchievementCompletionBanner");
			GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
			
			LogService.Log(this, LogType.Authentication, "Authenticate");
			Social.localUser.Authenticate(result =>
			{
				// The callback's own result is overwritten, so success depends only on whether the
				// local user now has a non-empty id.
				result = !string.IsNullOrEmpty(Social.localUser.id);
				if (result)
				{
					LogService.Log(this, LogType.Authentication, "Setup game center");
					_GameCenterSetup();
					LogService.Log(this, LogType.Authentication, "Start courotine get auth info");
					MonoSingleton<GlobalCoroutineRunner>.Instance.StartCoroutine(GetAuthInfo(succeed, failed));
				}
				else
					failed("Couldn't authenticate gamecenter user result is false.");
			});
		}

		private IEnumerator GetAuthInfo(Action<AuthenticationData> callback, Action<string> failed)
		{
			_waitTime = 0;
			
			LogService.Log(this, LogType.Authentication, "GetAuthInfo");
			// Polls once per frame until a signature appears. With WaitTime at 5 seconds and about
			// 60 fps, that is roughly 300 frames before the failure.
			while (true)
			{
				var sig = _GameCenterGetKey("signature");
				if (!string.IsNullOrEmpty(sig)) break;
				_waitTime += Time.deltaTime;
				if (_waitTime >= WaitTime)
				{
					failed("Response timeout.");
					yield break;
				}
				yield return new WaitForEndOfFrame();
			}
			
			LogService.Log(this, LogType.Authentication, "Initialize auth info");
			// The signature is read again after the loop, and the check below covers an empty
			// value on this second read.
			var signature = _GameCenterGetKey("signature");
			if (string.IsNullOrEmpty(signature))
			{
				failed("Signature is null or empty.");
				yield break;
			}
			var publicKeyUrl = _GameCenterGetKey("public_key_url");
			if (string.IsNullOrEmpty(publicKeyUrl))
			{
				failed("Public key url is null or empty.");
				yield break;
			}

			ulong timestamp;
			// A null or non-numeric timestamp fails TryParse and ends the coroutine.
			if (!ulong.TryParse(_GameCenterGetKey("timestamp"), out timestamp))
			{
				failed("Could get timestamp.");
				yield break;
			}

			var salt = _GameCenterGetKey("salt");
			if (string.IsNullOrEmpty(salt))
			{
				failed("Salt is null or empty.");
				yield break;
			}
			var bundleId = _GameCenterGetKey("app_bundle_id");
			if(string.IsNullOrEmpty(bundleId))
			{
				failed("BundleId is null or empty.");
				yield break;
			}

			var authInfo = new GameCenterAuthenticationData
			{
				UserId = Social.localUser.id,
				Signature = signature,
				PublicKeyUrl = publicKeyUrl,
				Timestamp = timestamp,
				Salt = salt,
				BundleId = bundleId,
			};

			// Reached only when all five native fields are present.
			callback(authInfo);
		}
	}
}
