/*
 * Authorization state that starts social authentication when the network is reachable and moves to
 * Complete once a result arrives. Success stores the authentication data on the user data and
 * failure clears it, so Complete is reached either way. Guests go straight down the failure path.
 * The callbacks only set a flag, and Execute performs the transition on the next tick. Without
 * connectivity the state hands over to CheckConnection instead.
 */
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Motor.Protocol.Authentication;
using UnityEngine;

namespace Minonix.Client.Authorization.States
{
	public class AuthenticationState : Minonix.Client.Core.StateMachine.State<AuthStateCommand>
	{
		/// <summary>
		/// Set by the authentication callbacks and consumed in Execute, so the transition runs
		/// inside the state machine's update rather than inside a callback.
		/// </summary>
		private bool _transition;

		public AuthenticationState() : base()
		{
		}

		public override void Execute(float deltaTime)
		{
			base.Execute(deltaTime);
			if (_transition)
			{
				// Cleared before transitioning, so each result triggers only one transition.
				_transition = false;
				StateMachine.Transition(AuthStateCommand.Complete);
			}
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			_transition = false;

			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
			    if (!App.Instance.UserData.LoginAsGuest)
			        MonoSingleton<ConnectService>.Instance.Authenticate(App.Instance.BuildInfo.Platform, OnAuthenticateSucceed, OnAuthenticateFailed);
			    else
			    {
                    // Guest login reuses the failure path, leaving AuthenticationData null while
                    // still completing.
                    OnAuthenticateFailed("Need login as guest");
			    }
			}
			else
			{
				StateMachine.Transition(AuthStateCommand.CheckConnection);
			}
		}

		private void OnAuthenticateSucceed(AuthenticationData authenticationData)
		{
			App.Instance.UserData.AuthenticationData = authenticationData;
			_transition = true;
		}

		private void OnAuthenticateFailed(string failed)
		{
			Minonix.Utils.Logger.LogService.Warning(this, Minonix.Core.Logger.LogType.Authentication, "Authentication failed: {0}", failed);
			App.Instance.UserData.AuthenticationData = null;
			_transition = true;
		}
	}
}
