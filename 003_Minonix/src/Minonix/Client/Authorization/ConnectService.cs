/*
 * Singleton that routes an authentication request to the provider registered for a platform and
 * enforces that provider's timeout from its update loop. Authenticate stores the caller's
 * callbacks, starts the provider and arms a countdown, and OnUpdate reports a timeout failure when
 * the countdown runs out. OnSucceed and OnFailed forward to the stored callbacks and then clear
 * both. A result that arrives after another one, such as a late success after a timeout, is
 * therefore dropped.
 */
using System;
using System.Collections.Generic;
using Com.Client.Common.Build;
using Minonix.Client.Core.Singleton;
using Motor.Protocol.Authentication;
using UnityEngine;

namespace Minonix.Client.Authorization
{
	public sealed class ConnectService : MonoSingleton<ConnectService>
	{
		private bool _timerEnabled;
		private float _timer;
		private IDictionary<PlatformType, IAuth> _auths;
		private Action<AuthenticationData> _succeed;
		private Action<string> _failed;

		public void Authenticate(PlatformType platform, Action<AuthenticationData> succeed, Action<string> failed)
		{
			_succeed = succeed;
			_failed = failed;

			// The lookup throws KeyNotFoundException for a platform not registered in OnAwake, so
			// OnAwake must have run first.
			var auth = _auths[platform];
			_timer = auth.Timeout;
			// A provider may call back synchronously inside this call. The callbacks are stored
			// above, so that case still reaches the caller.
			auth.Authenticate(OnSucceed, OnFailed);
			// The Unknown platform runs with no timeout at all.
			if (platform == PlatformType.Unknown)
			{
				_timerEnabled = false;
				return;
			}

			_timerEnabled = true;
		}

		protected override void OnAwake()
		{
			_auths = new Dictionary<PlatformType, IAuth>
			{
				{PlatformType.iOS, new GameCenterAuth()},
				{PlatformType.Android, new GooglePlayAuth()},
				{PlatformType.Amazon, new AmazonAuth()},
				{PlatformType.Unknown, new UnknownAuth()}
			};
		}

		protected override void OnUpdate()
		{
			if (!_timerEnabled) return;

			_timer -= Time.deltaTime;
			// The timer starts at the provider's Timeout, for example 18 seconds for Google Play,
			// and fails once it drops below zero.
			if (_timer >= 0.0f) return;

			OnFailed("Social auth timeout.");
			_timerEnabled = false;
		}

		private void OnSucceed(AuthenticationData succeed)
		{
			if (_succeed != null) _succeed(succeed);
			_succeed = null;
			_failed = null;
		}

		private void OnFailed(string failed)
		{
			if (_failed != null) _failed(failed);
			_succeed = null;
			_failed = null;
		}
	}
}
