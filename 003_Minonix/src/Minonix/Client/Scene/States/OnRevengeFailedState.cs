/*
 * Scene-loading state that, when initialized, pushes a handler opening the PvP screen onto the
 * "Map" loader context, then continues with the base loading initialization.
 */
using UnityEngine;
using Motor.Protocol;
using Motor.Model;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Views.Screens.Pvp;
using SmartLocalization;

namespace Minonix.Client.Scene.States
{
	public class OnRevengeFailedState : LoadSceneState
	{
		public OnRevengeFailedState(IDownloadingProgressBar progressBar, string sceneName)
			: base(progressBar, sceneName)
		{
		}

		protected override void OnInitialize()
		{
			// The handler is pushed before base initialization runs.
			MonoSingleton<SceneLoader>.Instance.GetContext("Map").PushHandler(new OpenScreenHandler<PvpScreenView>());
			base.OnInitialize();
		}
	}
}
