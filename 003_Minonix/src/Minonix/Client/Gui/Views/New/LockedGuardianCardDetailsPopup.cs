/*
 * Guardian details popup that offers an obelisk button and a find-it view instead of upgrade
 * controls. Init does nothing while the popup is hidden. Otherwise it resets the toggle group to
 * its first entry and shows the obelisk button only when the data says the guardian is in an
 * obelisk. It shows the find-it toggle only when there are find entries, and sets the fragment
 * counter. A click unwires the button and dispatches GetInObeliskSignal with the guardian.
 */
using Assets.Scripts.Tutorials;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Views.New.FindIt;
using Minonix.Client.Gui.Views.New.GuardianDetails.Domain;
using Minonix.Client.Gui.Views.Screens;
using JetBrains.Annotations;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
	public class LockedGuardianCardDetailsPopup : BaseGuardianCardDetailsPopup
	{
		[Space]
		[SerializeField, UsedImplicitly]
		private tk2dUIItem _getInObeliskButton = null;

		[SerializeField, UsedImplicitly]
		private FindItView _findItView = null;

		[SerializeField, UsedImplicitly]
		private tk2dUIToggleButtonGroup _toggleButtonGroup = null;

		[SerializeField, UsedImplicitly]
		private GameObject _fintItToggleButton = null;

		[SerializeField, UsedImplicitly]
        private Minonix.Client.Gui.Views.Elements.PieceCounter.CardsPieceCounterView _cardsPieceCounterView;

		private readonly Signal<GameUnit> _getInObeliskSignal = new Signal<GameUnit>();

		public Signal<GameUnit> GetInObeliskSignal
		{
			get { return _getInObeliskSignal; }
		}

		protected override void Init(GuardianDetailsData viewModel)
		{
			// Returning before base.Init leaves every part of the popup as it was.
			if (IsHidden)
				return;

			base.Init(viewModel);
			_toggleButtonGroup.SelectedIndex = 0;

	        _getInObeliskButton.gameObject.SetActive(viewModel.InObelisk);

			// Hidden first so a toggle shown by an earlier Init does not remain; a null or empty
			// entry list keeps it hidden.
			SetFindItActive(false);

			if (viewModel.FindElementIns != null && viewModel.FindElementIns.Count > 0)
			{
				_findItView.ApplyModel(viewModel.FindElementIns);
				SetFindItActive(true);
			}

            _cardsPieceCounterView.SetPercentWithText(viewModel.GameUnit.Fragments ?? 0, false);
		}

		/// <summary>
		/// Same pairing rule as the other popups: a true call adds the handler again, so a false
		/// call must come between two true calls.
		/// </summary>
		protected override void TurnButtons(bool turner)
		{
			if (turner)
				_getInObeliskButton.OnClick += OnGetInObeliskButton;
			else
				_getInObeliskButton.OnClick -= OnGetInObeliskButton;
		}

		private void OnGetInObeliskButton()
		{
			TurnButtons(false);
			GetInObeliskSignal.Dispatch(GameUnit);
		}

		private void SetFindItActive(bool active)
		{
			_fintItToggleButton.SetActive(active);
		}
	}
}
