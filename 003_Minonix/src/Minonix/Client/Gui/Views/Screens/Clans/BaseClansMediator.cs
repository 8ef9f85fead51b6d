/*
 * Routes the clans screen's signals to its sub-views. Opening clans, a data request from the view,
 * leaving a clan and a join request all go to one handler. That handler shows the clan info view
 * when App.ClanInfo has a non-empty Id, and otherwise shows the clans list on the Join tab with
 * earlier input reset. Disbanding always goes to the Join tab. Opening the clans list also sends a
 * statistics event. OnRemove detaches exactly the listeners that OnRegister adds.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Screens.Clans.ClanInfo;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using JetBrains.Annotations;
using Motor.Shared;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Clans
{
	public class BaseClansMediator : Mediator
	{
		[Inject][UsedImplicitly] public BaseClansScreenView View { get; private set; }

		[Inject][UsedImplicitly] public IApp App { get; set; }

		[Inject][UsedImplicitly] public ClansSingnals.OpenClansSignal OpenClansSignal { get; set; }
		[Inject][UsedImplicitly] public ClansSingnals.OpenClansViewSignal OpenClansViewSignal { get; set; }
		[Inject][UsedImplicitly] public ClansSingnals.OpenMyClanInfoViewSignal OpenMyClanInfoViewSignal { get; set; }
		[Inject] public ClansSingnals.OpenClanSettingsViewSignal OpenClanSettingsViewSignal { get; set; }
		[Inject][UsedImplicitly] public ClansSingnals.OpenBadgeViewSignal OpenBadgeViewSignal { get; set; }
		[Inject][UsedImplicitly] public ClansSingnals.OnLeaveClanSignal OnLeaveClanSignal { get; set; }
		[Inject][UsedImplicitly] public ClansSingnals.OnDisbandClanSignal OnDisbandClanSignal { get; set; }
		[Inject][UsedImplicitly] public ClansSingnals.OnRequestJoinClanSignal OnRequestJoinClanSignal { get; set; }

		[Inject][UsedImplicitly] public SendStatisticEventSignal SendStatisticEventSignal { get; private set; }

		public override void OnRegister() {
			View.RequestDataSignal.AddListener(OnOpenClansHandler);

			OpenClansSignal.AddListener(OnOpenClansHandler);
			OnLeaveClanSignal.AddListener(OnOpenClansHandler);
			OnDisbandClanSignal.AddListener(OnDisbandClansHandler);

			OpenClansViewSignal.AddListener(OpenClansViewSignalHandler);
			OpenMyClanInfoViewSignal.AddListener(OpenClanInfoViewSignalHandler);
			OpenClanSettingsViewSignal.AddListener(OpenClanSettingsViewSignalHandler);
			OpenBadgeViewSignal.AddListener(OpenBadgeViewSignalHandler);
			OnRequestJoinClanSignal.AddListener(OnRequestJoinClanListener);
		}

		public override void OnRemove() {
			View.RequestDataSignal.RemoveListener(OnOpenClansHandler);

			OpenClansSignal.RemoveListener(OnOpenClansHandler);
			OnLeaveClanSignal.RemoveListener(OnOpenClansHandler);
			OnDisbandClanSignal.RemoveListener(OnDisbandClansHandler);

			OpenClansViewSignal.RemoveListener(OpenClansViewSignalHandler);
			OpenMyClanInfoViewSignal.RemoveListener(OpenClanInfoViewSignalHandler);
			OpenClanSettingsViewSignal.RemoveListener(OpenClanSettingsViewSignalHandler);
			OpenBadgeViewSignal.RemoveListener(OpenBadgeViewSignalHandler);
			OnRequestJoinClanSignal.RemoveListener(OnRequestJoinClanListener);
		}

		private void OnOpenClansHandler() {
			Debug.LogFormat("clan: {0}", App.ClanInfo != null ? App.ClanInfo.Id.ToString() : "null");
			// The user counts as being in a clan only if ClanInfo is non-null and its Id is not
			// ObjectId.Empty. Otherwise the Join tab opens.
			if (App.ClanInfo != null && App.ClanInfo.Id != ObjectId.Empty) {
				OpenClanInfoViewSignalHandler();
			} else {
				var docWorker = new ClansScreenViewModel
				{
					ClanScreenTabType = ClanScreenTabType.Join,
					ResetPrevInput = true
				};
				OpenClansViewSignalHandler(docWorker);
			}
		}

		private void OnDisbandClansHandler() {
			// Does not check App.ClanInfo, because after disbanding the Join tab is shown at once.
			var docWorker = new ClansScreenViewModel
			{
				ClanScreenTabType = ClanScreenTabType.Join,
				ResetPrevInput = true
			};
			OpenClansViewSignalHandler(docWorker);
		}

		private void OpenClanInfoViewSignalHandler() {
			View.OpenView<ClanInfoView>(null);
		}

		private void OpenClanSettingsViewSignalHandler(ClanSettingsScreenModel viewModel) {
			View.OpenView<ClanSettingsScreenView>(viewModel);
		}

		private void OpenClansViewSignalHandler(ClansScreenViewModel viewModel) {
			// Reports "JOIN" when the tab enum's value is 0 and "CREATE" for any other value.
			SendStatisticEventSignal.Dispatch(StatisticsEventType.ClanOpenView,
				(int) viewModel.ClanScreenTabType == 0 ? "JOIN" : "CREATE");
			View.OpenView<ClansScreenView>(viewModel);
		}

		private void OpenBadgeViewSignalHandler(ClanBadgeScreenModel viewModel) {
			View.OpenView<ClanBadgeScreenView>(viewModel);
		}
		
		private void OnRequestJoinClanListener() {
			OnOpenClansHandler();
		}
	}
}
