/*
 * Connects the upgrade/evolve screen view's signals to the data service. Each handler forwards the
 * view's GuardianId, read when the signal fires, together with the caller's completion callback.
 * The service's result goes straight back to the caller. Listeners are added in OnRegister and
 * removed in OnRemove before the base teardown.
 */
using Minonix.Client.Gui.Services;
using Minonix.Client.Scripts.Core.Services;

namespace Minonix.Client.Gui.Views.Screens
{
	public class UpgradeEvolveScreenMediator : strange.extensions.mediation.impl.Mediator
	{
		[Inject]
		public UpgradeEvolveScreenView View { get; set; }

		[Inject]
		public IDataService DataService { get; set; }

		[Inject]
		public INavigationService NavigationService { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			View.GetNextUpgradeSignal.AddListener(GetUnitDataForUpgrade);
			View.UpgradeUnitSignal.AddListener(UpgradeUnit);

			View.GetDataForEvolve.AddListener(GetDataForEvolve);
			View.EvolveUnitSignal.AddListener(EvolveUnit);
			View.EvolveTutorialUnitSignal.AddListener(EvolveTutorialUnit);
		}

		public override void OnRemove()
		{
			View.GetNextUpgradeSignal.RemoveListener(GetUnitDataForUpgrade);
			View.UpgradeUnitSignal.RemoveListener(UpgradeUnit);
			View.GetDataForEvolve.RemoveListener(GetDataForEvolve);
			View.EvolveUnitSignal.RemoveListener(EvolveUnit);
			View.EvolveTutorialUnitSignal.RemoveListener(EvolveTutorialUnit);
			base.OnRemove();
		}

		/// <summary>
		/// GuardianId is read at dispatch time, so a guardian replaced after an upgrade is the one
		/// that evolves.
		/// </summary>
		private void EvolveUnit(System.Collections.Generic.List<Motor.Model.EvolveArtifact> artifactsList, System.Action<Common.Models.GameUnit> onCompleteAction)
		{
			DataService.EvolveUnit(View.GuardianId, artifactsList, onCompleteAction);
		}

		private void EvolveTutorialUnit(System.Action<Common.Models.GameUnit> onCompleteAction)
		{
			// The tutorial evolve sends no guardian id, only the callback.
			DataService.EvolveTutorialUnit(onCompleteAction);
		}

		private void UpgradeUnit(int dustCount, int coinsCost, System.Action<Common.Models.GameUnit> onCompleteAction)
		{
			// Dust and coin amounts arrive from the view as already computed by the caller; they
			// are not recalculated here.
			DataService.UpgradeUnit(View.GuardianId, dustCount, coinsCost, onCompleteAction);
		}

		private void GetUnitDataForUpgrade(System.Action<Motor.Protocol.Messages.GetUnitUpgradeInfoSuccess> onCompleteAction)
		{
			DataService.GetUnitDataForUpgrade(View.GuardianId, onCompleteAction);
		}

		private void GetDataForEvolve(System.Action<Motor.Protocol.Messages.GetUnitUpgradeInfoSuccess> onCompleteAction)
		{
			// The evolve-info request maps to GetNextEvolveUserUnit, but the callback uses the
			// same message type as the upgrade-info request.
			DataService.GetNextEvolveUserUnit(View.GuardianId, onCompleteAction);
		}
	}
}
