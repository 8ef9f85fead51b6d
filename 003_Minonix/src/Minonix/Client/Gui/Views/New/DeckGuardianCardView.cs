/*
 * Binds a guardian unit to a draggable deck-builder card and keeps its used, new and locked
 * markers in step with the unit's IsInDeck flag. Init sets the starting state, and OnEndDragToDeck
 * and ReturnCard flip it when the guardian enters or leaves the deck.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Notifications;
using Minonix.Client.Utils;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New {
    public class DeckGuardianCardView : DeckCardView {
        [SerializeField]
        private GuardianCardView _guardianCardView;

        public GuardianCardView GuardianCardView => _guardianCardView;
        
        public GameUnit Guardian => _guardianCardView.Guardian;
        
        /// <summary>
        /// Drags are anchored at the minimum corner of the collider's bounds.
        /// </summary>
        protected override Vector3 DragPosition => Collider.bounds.min;

        internal void Init(GameUnit gameUnit) {
            _guardianCardView.Init(gameUnit);
            
            // The new flag comes from the cache, keyed by the guardian's Identifier and the
            // guardians subscriber type.
            var isNew = CacheUtil.IsNewCard(gameUnit.Identifier.ToString(), NewsNotification.SubscriberType.GuardiansType.ToString());
            _guardianCardView.SetNew(isNew);
            _guardianCardView.SetUsed(gameUnit.IsInDeck, false);
            // The locked marker is only updated for guardians outside the deck. Null Fragments
            // count as 0, and only available guardians not in the deck can be dragged.
            if (!gameUnit.IsInDeck) {
                _guardianCardView.SetLocked(!gameUnit.Available);    
            }
            InitPieceCounter(gameUnit.Available, gameUnit.Fragments ?? 0);
            IsDraggable = gameUnit.Available && !gameUnit.IsInDeck;
        }

        /// <summary>
        /// Inverse of OnEndDragToDeck: clears IsInDeck on the guardian model itself, makes the card
        /// draggable again and re-reads the new flag from the cache.
        /// </summary>
        internal void ReturnCard() {
            _guardianCardView.Guardian.IsInDeck = false;
            _guardianCardView.SetUsed(false, true);
            IsDraggable = true;

            var isNew = CacheUtil.IsNewCard(_guardianCardView.Guardian.Identifier.ToString(), NewsNotification.SubscriberType.GuardiansType.ToString());
            _guardianCardView.SetNew(isNew);
            _guardianCardView.SetNewLabel(isNew);
        }

        internal void OnEndDragToDeck() {
            _guardianCardView.Guardian.IsInDeck = true;
            _guardianCardView.SetUsed(true, true);
            IsDraggable = false;
            _guardianCardView.SetNewLabel(false);
        }
    }
}
