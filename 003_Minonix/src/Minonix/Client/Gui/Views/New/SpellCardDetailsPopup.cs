/*
 * Spell card details popup that adds evolve controls, a fragment counter and a rarity info view to
 * the base spell popup. Init sets their visibility from the view model. AppearComplete arms the
 * evolve button and Close disarms it. An evolve click disarms it and dispatches the current spell
 * on SpellSelectedForEvolveSignal, which SpellCardDetailsPopupMediator handles.
 */
using Minonix.Client.Battle;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Views.Elements;
using Minonix.Client.Gui.Views.Elements.PieceCounter;
using Minonix.Client.Gui.Views.New.CardInfoHelper;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Notifications.NewsNotification;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
    public class SpellCardDetailsPopup : BaseSpellCardDetailsPopup
    {
        [Space]
        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _evolveButton;

        [SerializeField]
        [UsedImplicitly]
        private GameObject _maxLevelEvolve;

        [SerializeField]
        [UsedImplicitly]
        private CardsPieceCounterView _cardsPieceCounterView;

        [SerializeField]
        private SpellInfoView _spellInfoView;

        [SerializeField]
        private GameObject _infoBtnGameObject;

        /// <summary>
        /// Dispatched with the popup's current spell when the evolve button is clicked.
        /// </summary>
        internal Signal<GameSpell> SpellSelectedForEvolveSignal = new Signal<GameSpell>();

        protected override void Init(SpellDetailsVO viewModel)
        {
            base.Init(viewModel);
            // When SaveFlagNew is false, the spell's id is dropped from the new-cards cache for
            // spells.
            if(!viewModel.SaveFlagNew)
            {
                NewCardsPublisher.Instance.RemoveCardIdFromCache(viewModel.GameSpell.Identifier, SubscriberType.SpellsType);
            }

            // The evolve button, max-level marker and info button are reset to hidden only when
            // the middle part exists. With IsCanEvolve set, exactly one of the evolve button or
            // the max-level marker shows; a spell at max evolve shows the marker.
            if(_middlePartTransform != null)
            {
                _evolveButton.gameObject.SetActive(false);
                _maxLevelEvolve.gameObject.SetActive(false);
                _infoBtnGameObject.gameObject.SetActive(false);

                if(viewModel.IsCanEvolve)
                {
                    var canEvolve = viewModel.IsCanEvolve && !viewModel.GameSpell.IsMaxEvolve();
                    _evolveButton.gameObject.SetActive(canEvolve);
                    _maxLevelEvolve.gameObject.SetActive(!canEvolve);
                }
            }

            // The counter and the info button show only when CanShowCardPiecesCounter is set, and
            // a null fragment count is shown as 0. The info button is turned on here but turned
            // off only inside the middle-part check above.
            _cardsPieceCounterView.gameObject.SetActive(viewModel.CanShowCardPiecesCounter);

            if(viewModel.CanShowCardPiecesCounter)
            {
                _infoBtnGameObject.gameObject.SetActive(true);
                _cardsPieceCounterView.SetPercentWithText(viewModel.GameSpell.Fragments ?? 0,false);
            }

            // The info view receives the rarity minus one, so rarity 1 becomes 0.
            _spellInfoView.Init(viewModel.GameSpell.CurrentEvolve.Rarity - 1);
        }

        public override void AppearComplete()
        {
            base.AppearComplete();
            TurnButtons(true);
        }

        public override void Close()
        {
            base.Close();
            TurnButtons(false);
        }

        private void OnEvolve()
        {
            // Disarming first means a second click cannot dispatch again while the screen changes.
            TurnButtons(false);
            SpellSelectedForEvolveSignal.Dispatch(_gameSpell);
        }

        /// <summary>
        /// True subscribes OnEvolve and false unsubscribes it, so calls must alternate. Two true
        /// calls in a row would add the handler twice, and one click would then dispatch twice.
        /// </summary>
        protected override void TurnButtons(bool turner)
        {
            _evolveButton.enabled = turner;

            if(turner)
            {
                _evolveButton.OnClick += OnEvolve;
            }
            else
            {
                _evolveButton.OnClick -= OnEvolve;
            }
        }
    }
}
