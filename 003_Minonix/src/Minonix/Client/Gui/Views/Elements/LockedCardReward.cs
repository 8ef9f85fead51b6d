/*
 * Places a piece-counter widget on a locked card reward. InitPieceCounter instantiates the prefab
 * under the anchor transform and sets its first percentage. SetCounterTo then updates that same
 * instance, and does nothing before InitPieceCounter has run.
 */
using Minonix.Client.Gui.Views.Elements.PieceCounter;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Elements
{
    public class LockedCardReward : MonoBehaviour
    {
        [SerializeField]
        private CardsPieceCounterView _cardsPieceCounterPrefab;
        [SerializeField]
        private Transform _pieceCounterPosition;

        private CardsPieceCounterView _cardsPieceCounterView;

        /// <summary>
        /// Each call creates a new counter instance and replaces the reference, so calling it twice
        /// leaves the earlier instance in the scene.
        /// </summary>
        public void InitPieceCounter(int percent)
        {
            _pieceCounterPosition.gameObject.SetActive(true);
            // Placed at the anchor's local origin so that it sits exactly on
            // _pieceCounterPosition.
            _cardsPieceCounterView = Instantiate(_cardsPieceCounterPrefab);
            _cardsPieceCounterView.transform.parent = _pieceCounterPosition;
            _cardsPieceCounterView.transform.localPosition = Vector3.zero;
            _cardsPieceCounterView.SetPercent(percent);
        }

        public void SetCounterTo(int percent)
        {
            // Guards calls made before InitPieceCounter, when no counter exists yet.
            if (_cardsPieceCounterView != null)
            {
                _cardsPieceCounterView.SetPercent(percent);
            }
        }
    }
}
