/*
 * Base for deck-builder cards that shows a piece counter with a progress percent while the card is
 * not yet available.
 */
using Minonix.Client.Gui.Views.Elements.PieceCounter;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New {
    public class DeckCardView : BaseScrollViewItem {
        [SerializeField]
        private CardsPieceCounterView _cardsPieceCounterPrefab;

        [SerializeField]
        private Transform _pieceCounterPosition;

        private CardsPieceCounterView _pieceCounter;

        /// <summary>
        /// The counter is created once under _pieceCounterPosition and reused on later calls; for
        /// available cards the anchor is hidden and percent is ignored.
        /// </summary>
        protected void InitPieceCounter(bool cardIsAvailable, int percent) {
            _pieceCounterPosition.gameObject.SetActive(!cardIsAvailable);
            if (!cardIsAvailable) {
                if (_pieceCounter == null) {
                    _pieceCounter = Instantiate(_cardsPieceCounterPrefab);
                    _pieceCounter.transform.parent = _pieceCounterPosition;
                    _pieceCounter.transform.localPosition = Vector3.zero;
                }
                
                _pieceCounter.SetPercent(percent, false);
            }
        }
    }
}
