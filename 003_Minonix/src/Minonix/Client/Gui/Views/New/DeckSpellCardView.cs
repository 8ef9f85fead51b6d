/*
 * Wraps a spell card view for deck building and tracks whether its spell is in the deck. Init
 * reads the spell's flags once. OnEndDragToDeck and ReturnCard then flip IsInDeck, the used look
 * and draggability as the card moves into the deck or back.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Notifications;
using Minonix.Client.Utils;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
    public class DeckSpellCardView : DeckCardView
    {
        [SerializeField]
        private SpellCardView _spellCardView;

        public SpellCardView SpellCardView
        {
            get { return _spellCardView; }
        }

        public GameSpell GameSpell
        {
            get { return _spellCardView.Spell; }
        }

        /// <summary>
        /// The drag position is the minimum corner of the collider's bounds.
        /// </summary>
        protected override Vector3 DragPosition
        {
            get { return Collider.bounds.min; }
        }

        internal void Init(GameSpell gameSpell)
        {
            _spellCardView.Init(gameSpell);
            // The new state comes from a cache keyed by the spell identifier and the spells
            // subscriber type name.
            var isNew = CacheUtil.IsNewCard(gameSpell.Identifier, NewsNotification.SubscriberType.SpellsType.ToString());
            _spellCardView.SetNew(isNew);
            _spellCardView.SetNewLabel(isNew);
			_spellCardView.SetUsed(gameSpell.IsInDeck, false);
            if (!gameSpell.IsInDeck)
                _spellCardView.SetLocked(!gameSpell.Available); // чтобы рамка не собиралась при uncheck карт из деки
			// Null fragments count as zero.
			InitPieceCounter(gameSpell.Available, gameSpell.Fragments ?? 0);

            // Only available spells not yet in the deck can be dragged.
            IsDraggable = gameSpell.Available && !gameSpell.IsInDeck;
        }

        internal void ReturnCard()
        {
            _spellCardView.Spell.IsInDeck = false;
            _spellCardView.SetUsed(false, false);
            IsDraggable = true;
			var isNew = CacheUtil.IsNewCard(_spellCardView.Spell.Identifier, NewsNotification.SubscriberType.SpellsType.ToString());
			_spellCardView.SetNew(isNew);
			_spellCardView.SetNewLabel(isNew);
        }

        internal void OnEndDragToDeck()
        {
            _spellCardView.Spell.IsInDeck = true;
            _spellCardView.SetUsed(true, false);
            _spellCardView.SetNewLabel(false);
            IsDraggable = false;
        }
    }
}
