/*
 * Asks the server to grant energy for a viewed ad. On success it logs the added amount and calls
 * the injected Succeed action; on failure it only logs a warning. Retain keeps the command alive
 * across the asynchronous request, and each reply path calls Release.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using strange.extensions.command.impl;

namespace Minonix.Client.Gui.Views.Popup.NotEnoughResources.Commands
{
	public sealed class GiveEnergyForAdsCommand : Command
	{
		[Inject]
		[UsedImplicitly]
		public IApp App { get; private set; }

		[Inject]
		[UsedImplicitly]
		public Action Succeed { get; private set; }

		public override void Execute()
		{
			Retain();
			NetworkManager.Instance.GiveEnergyForAd(GiveEnergyForAdSucceed, GiveEnergyForAdFailed);
		}

		private void GiveEnergyForAdSucceed(GiveEnergyForAdViewSuccess success)
		{
			LogService.Log(this, Minonix.Core.Logger.LogType.Core, "Give energy for ads succeed. Energy added: {0}", success.Energy);
			Succeed();
			Release();
		}

		private void GiveEnergyForAdFailed(GiveEnergyForAdViewFail failed)
		{
			LogService.Warning(this, Minonix.Core.Logger.LogType.Core, "Give energy for ads failed: {0}", failed.Reason);
			Release();
		}
	}
}
