/*
 * State that returns to Initialize once the network can be used. If the network is reachable it
 * transitions at once. Otherwise it logs the reachability value and shows the no-connection popup,
 * whose callback performs the transition.
 */
using Statics;
using Minonix.Client.Core.StateMachine;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Authorization.States
{
	public class ConnectionCheckState : State<AuthStateCommand>
	{
		public ConnectionCheckState() : base()
		{
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				StateMachine.Transition(AuthStateCommand.Initialize);
				return;
			}

			LogService.Warning(this, LogType.Authentication, "Internet reachability <{0}>", Application.internetReachability);
			// The popup callback goes to Initialize without checking reachability again here.
			GlobalErrorHandler.ShowNoConnectionPopup(() => StateMachine.Transition(AuthStateCommand.Initialize));
		}
	}
}
