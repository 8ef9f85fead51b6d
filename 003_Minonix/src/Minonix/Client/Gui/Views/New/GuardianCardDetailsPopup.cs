/*
 * Details popup for an owned guardian card, built on BaseGuardianCardDetailsPopup. Init hides the
 * upgrade, evolve and info buttons. When the data allows upgrading or evolving, it then shows
 * either a max-level-and-evolve marker or exactly one of the two buttons. It also sets the rarity
 * view and the fragment counter. TurnButtons enables and wires both buttons together. A click
 * unwires them and dispatches the matching signal with the guardian, which
 * GuardianCardDetailsPopupMediator handles.
 */
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.New.CardInfoHelper;
using Minonix.Client.Gui.Views.New.GuardianDetails.Domain;
using Minonix.Client.Gui.Views.Screens;
using JetBrains.Annotations;
using strange.extensions.signal.impl;
using strange.extensions.injector.api;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
	public class GuardianCardDetailsPopup : BaseGuardianCardDetailsPopup
	{
		[Space]
		[SerializeField, UsedImplicitly]
        private tk2dUIItem _upgradeButton = null;

		[SerializeField, UsedImplicitly]
        private tk2dUIItem _evolveButton = null;

        [SerializeField, UsedImplicitly]
        private GameObject _maxLevelEvolve;

        [SerializeField, UsedImplicitly]
        private Minonix.Client.Gui.Views.Elements.PieceCounter.CardsPieceCounterView _cardsPieceCounterView;

        [SerializeField, UsedImplicitly]
        private GuardianInfoView _guardianInfoView;

        [SerializeField, UsedImplicitly]
        private GameObject _infoBtnGameObject;

        [Inject, UsedImplicitly]
        public ISettings Settings { get; private set; }

        private readonly Signal<GameUnit> _upgradeSignal = new Signal<GameUnit>();

		private readonly Signal<GameUnit> _evolveSignal = new Signal<GameUnit>();
        
		public Signal<GameUnit> GuardianSelectedForUpgradeSignal
        {
            get { return _upgradeSignal; }
        }

		public Signal<GameUnit> GuardianSelectedForEvolveSignal
        {
            get { return _evolveSignal; }
        }

	    public tk2dUIItem UpgradeButton
	    {
		    get { return _upgradeButton; }
	    }

	    public tk2dUIItem EvolveButton
	    {
		    get { return _evolveButton; }
	    }

	    public GameObject InfoBtnGameObject
	    {
		    get { return _infoBtnGameObject; }
	    }

        protected override void Init(GuardianDetailsData viewModel)
        {
            base.Init(viewModel);
			// All three start hidden on each Init so buttons from an earlier Init never stay
			// visible.
			_upgradeButton.gameObject.SetActive(false);
	        _evolveButton.gameObject.SetActive(false);
            _infoBtnGameObject.gameObject.SetActive(false);

            if (viewModel.IsCanUpgradeEvolve)
            {
                var isMaxLevel = viewModel.GameUnit.IsMaxLevel(Settings.BaseWeightsSettings);
                var isMaxEvolve = viewModel.GameUnit.IsMaxEvolve();

                // Example cases: not max level shows upgrade only; max level but not max evolve
                // shows evolve only; both maxed shows only the marker and no button.
                if (isMaxLevel && isMaxEvolve)
                {
                    // The marker field may be unassigned, hence the null check; OnDisable hides it
                    // again.
                    if (_maxLevelEvolve != null)
                        _maxLevelEvolve.SetActive(true);
                }
                else
                {
                    _upgradeButton.gameObject.SetActive(!isMaxLevel);
                    _evolveButton.gameObject.SetActive(isMaxLevel);
                }
            }

            // Passes Rarity minus one, so rarity 3 becomes 2.
            _guardianInfoView.Init(viewModel.GameUnit.CurrentEvolve.Rarity - 1);

            _cardsPieceCounterView.gameObject.SetActive(viewModel.CanShowCardPiecesCounter);
            if (viewModel.CanShowCardPiecesCounter)
            {
                // The info button appears only together with the piece counter.
                _infoBtnGameObject.gameObject.SetActive(true);
                // Fragments is nullable, and null counts as 0.
                _cardsPieceCounterView.SetPercentWithText(viewModel.GameUnit.Fragments ?? 0, false);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Hiding the marker on disable means it shows again only if the next Init decides so.
            if (_maxLevelEvolve != null)
                _maxLevelEvolve.SetActive(false);
        }

        /// <summary>
        /// Each true call adds the handlers again, so a false call must come between two true calls
        /// to keep one subscription per button.
        /// </summary>
        protected override void TurnButtons(bool turner)
		{
			_evolveButton.enabled = turner;
			_upgradeButton.enabled = turner;

			if(turner)
            {
                _upgradeButton.OnClick += OnUpgradeButtonClick;
				_evolveButton.OnClick += OnEvolveButtonClick;
            }
            else
            {
                _upgradeButton.OnClick -= OnUpgradeButtonClick;
				_evolveButton.OnClick -= OnEvolveButtonClick;
            }
		}

		private void OnUpgradeButtonClick()
		{
			// Unwiring first stops a second click from dispatching again before the popup closes.
			TurnButtons(false);
			GuardianSelectedForUpgradeSignal.Dispatch(GameUnit);
		}

		private void OnEvolveButtonClick()
		{
			TurnButtons(false);
			GuardianSelectedForEvolveSignal.Dispatch(GameUnit);
		}
	}
}
