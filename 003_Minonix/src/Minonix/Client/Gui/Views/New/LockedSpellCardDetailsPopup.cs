/*
 * Spell version of the locked-card popup. Init does nothing while hidden. Otherwise it shows the
 * obelisk button per the data and places the button and the PieceCounter and SpellCardView
 * children at one set of local positions. When find entries exist, it fills the find-it view,
 * shows its content objects and moves those three elements to a second set of positions. Clicking
 * the button unwires it and dispatches GetInObeliskSignal with the spell.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Views.New.FindIt;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using JetBrains.Annotations;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
	public class LockedSpellCardDetailsPopup : BaseSpellCardDetailsPopup
	{
		[Space]
		[SerializeField, UsedImplicitly]
		private tk2dUIItem _getInObeliskButton = null;

		[SerializeField, UsedImplicitly]
		private FindItView _findItViewView = null;

		[SerializeField, UsedImplicitly]
		private GameObject[] _findItContent = null;

		[SerializeField, UsedImplicitly]
        private Minonix.Client.Gui.Views.Elements.PieceCounter.CardsPieceCounterView _cardsPieceCounterView;

		private readonly Signal<GameSpell> _getInObeliskSignal = new Signal<GameSpell>();

		public Signal<GameSpell> GetInObeliskSignal
		{
			get { return _getInObeliskSignal; }
		}

		protected override void Init(SpellDetailsVO viewModel)
		{
			if (IsHidden)
				return;

			base.Init(viewModel);

			_getInObeliskButton.gameObject.SetActive(viewModel.InObelisk);

			// Positions are set on every Init so the layout without find-it content comes back
			// after an earlier Init used the shifted one.
			_getInObeliskButton.transform.localPosition = new Vector3(-3.6f, -4f, 2);
			// Transform.FindChild looks only at direct children by exact name and returns null
			// when missing, so the later localPosition write would throw.
			Transform pieceCounterTransform = TopPartTransform.FindChild("PieceCounter");
			pieceCounterTransform.transform.localPosition = new Vector3(-1.19f, 5.49f, -10);

			Transform spellCardTransform = TopPartTransform.FindChild("SpellCardView");
			spellCardTransform.transform.localPosition = new Vector3(0, 0.78f, -6);

			SetFindItActive(false);

			if (viewModel.FindElementIns != null && viewModel.FindElementIns.Count > 0)
			{
				_findItViewView.ApplyModel(viewModel.FindElementIns);
				SetFindItActive(true);

				// Compared with the default layout, the button moves down 4.1 in local y (-4 to
				// -8.1), while the counter and card each move up 4 (5.49 to 9.49, 0.78 to 4.78).
				_getInObeliskButton.transform.localPosition = new Vector3(-3.6f, -8.1f, 2);
				pieceCounterTransform = TopPartTransform.FindChild("PieceCounter");
				pieceCounterTransform.transform.localPosition = new Vector3(-1.19f, 9.49f, -10);

				spellCardTransform = TopPartTransform.FindChild("SpellCardView");
				spellCardTransform.transform.localPosition = new Vector3(0, 4.78f, -6);
			}

            _cardsPieceCounterView.SetPercentWithText(viewModel.GameSpell.Fragments ?? 0, false);
		}

		protected override void TurnButtons(bool turner)
		{
			if (turner)
				_getInObeliskButton.OnClick += OnGetInObelisk;
			else
				_getInObeliskButton.OnClick -= OnGetInObelisk;
		}

		private void OnGetInObelisk()
		{
			TurnButtons(false);
			// _gameSpell comes from the base popup.
			GetInObeliskSignal.Dispatch(_gameSpell);
		}

		private void SetFindItActive(bool active)
		{
			// Every entry of the array must be assigned, or toggling throws.
			for (int i = 0; i < _findItContent.Length; i++)
			{
				_findItContent[i].gameObject.SetActive(active);
			}
		}
	}
}
