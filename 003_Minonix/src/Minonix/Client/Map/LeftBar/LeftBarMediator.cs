/*
 * Updates the left bar when an island is initialized: it looks up that quest's data and tells the
 * view whether a reward is available. It listens to the signal from registration until removal,
 * and it also removes the listener when the object is destroyed.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Config;
using Minonix.Client.Gui.Views.Screens.Models;
using Minonix.Client.Scripts.Map.LeftBar;
using JetBrains.Annotations;

namespace Minonix.Client.Map.LeftBar
{
	// ReSharper disable once ClassNeverInstantiated.Global
	public sealed class LeftBarMediator : strange.extensions.mediation.impl.Mediator
	{
		[Inject]
		[UsedImplicitly]
		public LeftBarView View
		{
			get;
			private set;
		}

		[Inject]
		[UsedImplicitly]
		public IslandInitializedSignal IslandInitializedSignal
		{
			get;
			private set;
		}

		[Inject]
		[UsedImplicitly]
		public ISettings Settings
		{
			get;
			private set;
		}

		public override void OnRegister()
		{
			base.OnRegister();

			IslandInitializedSignal.AddListener(OnIslandInitialized);
		}

		public override void OnRemove()
		{
			// Unsubscribes before the base removal runs.
			IslandInitializedSignal.RemoveListener(OnIslandInitialized);

			base.OnRemove();
		}

		private void OnDestroy()
		{
			IslandInitializedSignal.RemoveListener(OnIslandInitialized);
		}

		private void OnIslandInitialized(int questId)
		{
			var quest = Settings.CampaignSettings.GetQuestData(questId);

			View.Apply(quest.IsRewardAvailable());
		}
	}
}
