/*
 * Decides which free-energy option the no-energy popup offers, then opens it with the injected
 * data. Off Amazon it asks the server whether an ad may be viewed and, if so, checks video
 * availability locally. In every path exactly one of the video button and the ask-friends button
 * is enabled. On Amazon, or when the server declines, only the friend request is offered.
 */
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Network;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using strange.extensions.command.impl;
using Supersonic;

namespace Minonix.Client.Gui.Views.Popup.NotEnoughResources.Commands
{
	public sealed class ShowNoEnergyPopupCommnad : Command
	{
		[Inject]
		[UsedImplicitly]
		public IViewManager ViewManager { get; private set; }

		[Inject]
		[UsedImplicitly]
		public IApp App { get; private set; }

		[Inject]
		[UsedImplicitly]
		public NotEnoughEnergyData Data { get; private set; }

		public override void Execute()
		{
			// Keeps the command alive until ShowView runs from one of the async callbacks, where
			// Release is called.
			Retain();

			if (App.BuildInfo.Platform != Com.Client.Common.Build.PlatformType.Amazon)
			{
				NetworkManager.Instance.TryViewAdForEnergy(TryViewAdForEnergySucceed, TryViewAdForEnergyFailed);
			}
			else
			{
				Data.IsVideoAvailable = false;
				Data.IsFriendRequest = true;
				ShowView();
			}
		}

		private void TryViewAdForEnergySucceed(TryViewAdForEnergySuccess tryViewAdForEnergySuccess)
		{
			// In fact we don't connect with Supersonic -> we check video availability insted..
			var isVideoAvailable = Agent.isRewardedVideoAvailable();
			LogService.Log(this, Minonix.Core.Logger.LogType.Core, "Video ads availability: {0}", isVideoAvailable);
			Data.IsVideoAvailable = isVideoAvailable;
			// Asking friends is the fallback whenever no video can be shown.
			Data.IsFriendRequest = !isVideoAvailable;
			ShowView();
		}

		private void TryViewAdForEnergyFailed(TryViewAdForEnergyFail tryViewAdForEnergyFail)
		{
			Data.IsVideoAvailable = false;
			Data.IsFriendRequest = true;
			ShowView();
		}

		void ShowView()
		{
			ViewManager.SetView("NotEnoughEnergyPopup", Data);
			Release();
		}
	}
}
