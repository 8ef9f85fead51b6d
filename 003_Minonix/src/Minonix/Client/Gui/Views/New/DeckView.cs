/*
 * Shows a player's deck as a vertical stack of slot views: open guardian slots, locked guardian
 * slots, open spell slots, then locked spell slots, all in one Items array. Init stores the user
 * data and deck lists, and the slots are built right away if the view is active or on the next
 * OnEnable if not. The UnitsInDeck and SpellsInDeck properties read the stored lists until the
 * slots exist, and after that they read the slots. Cards enter through InsertCard. They leave by
 * being dragged onto a collection drop area or through ReturnCard, and either way OnRemoveCard
 * fires before the slot is cleared. After a drag removal, later cards shift forward to close the
 * gap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Widgets.tk2d;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using JetBrains.Annotations;
using Minonix.Client.Gui.Views.New.DeckBuilder;
using Minonix.Client.Notifications.NewsNotification;
using Minonix.Client.Sounds;
using Minonix.Client.Utils;
using Motor.Shared;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
    public class DeckView : BaseScrollView<DeckSlotView>
    {
        /// <summary>
        /// Scene-assigned layout values and links to the collection lists and drop areas that cards
        /// are returned to.
        /// </summary>
        [SerializeField][UsedImplicitly]
        DeckViewSettings _deckViewSettings;
        
        [SerializeField][UsedImplicitly]
        AudioStatics _insertSound = AudioStatics.CardAdd;
        
        /// <summary>
        /// Kept from Init. FillAsync reads the deck sizes and the locked-slot counts and levels
        /// from it.
        /// </summary>
        UserInfo 						_userInfo;
        /// <summary>
        /// The list passed to Init, used to seed slots and as the UnitsInDeck result until the
        /// slots are filled.
        /// </summary>
        IList<GameUnit> 				_guardians;
        IList<GameSpell> 				_spells;
        
        /// <summary>
        /// Set once Init has run, so OnEnable knows whether there is data to build slots from.
        /// </summary>
        bool  							_inited;
        /// <summary>
        /// False from Init until FillAsync finishes. While false, the deck properties read the Init
        /// lists and not the slots.
        /// </summary>
        bool 							_filled;
        /// <summary>
        /// Count of slots added since the last Fill, used as the stacking multiplier in AddItem and
        /// in the content-length adjustment.
        /// </summary>
        int 							_itemIndex;
		
        [Serializable]
        class DeckViewSettings
        {
            public float 						ContentLengthCorrection;
            /// <summary>
            /// Per-slot world offset. With the default (0, 1, -1), slot n moves n units in y and -n
            /// units in z.
            /// </summary>
            public Vector3  					ItemsShift = new Vector3(0, 1f, -1f);
            /// <summary>
            /// Serialized with the other settings but not read anywhere in this class.
            /// </summary>
            public Vector2  					DetachDirection = Vector2.right;
                     
            public GuardiansPoolList    		GuardiansCollectionNew;
            public SpellsPoolList 				SpellsCollection;
            public ArtifactsPoolList 			ArtifactsCollection;
            
            public GuardiansCollectionDropArea  GuardiansCollectionDropArea;
            public SpellsCollectionDropArea 	SpellsCollectionDropArea;
        }
		
        public event Action<DeckView, DeckSlotView>         OnInsertCard;
        public event Action<DeckView, DeckSlotView>         OnRemoveCard;
        public GuardiansCollectionDropArea                  GuardiansCollectionDropArea
        {
            get { return _deckViewSettings.GuardiansCollectionDropArea; }
        }

        public SpellsCollectionDropArea SpellsCollectionDropArea
        {
            get { return _deckViewSettings.SpellsCollectionDropArea; }
        }

        #region Properties
		
        /// <summary>
        /// Get link to all guardians in deck.
        /// </summary>
        public GameUnit[] UnitsInDeck
        {
            get
            {
                // Before the slots exist, returns a copy of the Init list, padded-out nulls
                // excluded since none were added yet.
                if (!_filled) return _guardians.ToArray();

                // Once filled, the result is rebuilt from the slots in slot order, skipping empty,
                // locked and spell slots.
                return Items
                    .Where((slot) => slot.GuardianCard != null) // get only full slots
                    .Select((slot) => slot.GuardianCard.Guardian) // get deck champion
                    .ToArray();
            }
        }

        /// <summary>
        /// Get link to all spells in deck.
        /// </summary>
        public GameSpell[] SpellsInDeck
        {
            get 
            {
                // Same split as UnitsInDeck: the Init list before filling, the slot contents
                // after.
                if (!_filled) return _spells.ToArray();

                return Items
                    .Where((slot) => slot.SpellCard != null) // get only full slots
                    .Select((slot) => slot.SpellCard.GameSpell) // get deck spell
                    .ToArray();
            }
        }

        #endregion
		
        #region Public methods

        /// <summary>
        /// Calling this again replaces the data and marks the view unfilled, so the slots are
        /// rebuilt now if active or on the next OnEnable.
        /// </summary>
        public void Init(UserInfo userInfo, IList<GameUnit> guardians, IList<GameSpell> spells)
        {
            _userInfo = userInfo;
            _guardians = guardians;
            _spells = spells;

            _inited = true;
            _filled = false;

            // fill only if view is active
            if(gameObject.activeInHierarchy) Fill();
        }

        /// <summary>
        /// Insert guardian card to next free deck slot.
        /// </summary>
        /// <param name="guardianCard"></param>
        public void InsertCard(GameUnit guardianCard)
        {
            // The sound plays before the free-slot check, so it is heard even when the warning
            // path returns.
            SoundController.Instance.PlayOneShot(_insertSound);

            // Takes the first empty slot in Items order, which can be any slot that reports
            // IsEmpty.
            var emptySlot = Array.Find(Items, (slot) => slot.IsEmpty);

            if(emptySlot == null)
            {
                Debug.LogWarning("No empty slots in deck.");
                return;
            }

            emptySlot.Init(guardianCard);

            // Listeners are told after the slot holds the card, so they see it filled.
            InvokeOnInsertCard(this, emptySlot);
            // Clears the "new" cache entry keyed by the slot's one-based position, the same form
            // of key FillAsync reads for the slot label, then the entry for the card itself.
            NewCardsPublisher.Instance.RemoveCardIdFromCache(SubscriberType.GuardiansType + "_" + (emptySlot.CurrentIndex+1), SubscriberType.GuardiansType);
            NewCardsPublisher.Instance.RemoveCardIdFromCache(guardianCard.Identifier.ToString(), SubscriberType.GuardiansType);
        }

        /// <summary>
        /// Insert spell card to next free deck slot.
        /// </summary>
        /// <param name="spellCard"></param>
        public void InsertCard(GameSpell spellCard)
        {
            // Mirrors the guardian overload, but fills the slot with a spell and clears the spell
            // cache entries.
            SoundController.Instance.PlayOneShot(_insertSound);

            var emptySlot = Array.Find(Items, (slot) => slot.IsEmpty);

            if(emptySlot == null)
            {
                Debug.LogWarning("No empty slots in deck.");
                return;
            }

            emptySlot.Init(spellCard);

            InvokeOnInsertCard(this, emptySlot);
            NewCardsPublisher.Instance.RemoveCardIdFromCache(SubscriberType.SpellsType + "_" + (emptySlot.CurrentIndex+1), SubscriberType.SpellsType);
            NewCardsPublisher.Instance.RemoveCardIdFromCache(spellCard.Identifier, SubscriberType.SpellsType);
        }

        public void Fill()
        {
            // Clear(true) empties the existing slots. _itemIndex is then reset so the stacking
            // offsets in AddItem start from zero again.
            Clear(true);

            _itemIndex = 0;

            // Runs synchronously despite its name. _filled is true once this returns.
            FillAsync();
        }

        public override void AddItem(DeckSlotView item)
        {
            base.AddItem(item);

            // Offsets in world space by ItemsShift times the slot's position. With the default
            // shift, the third slot (index 2) moves +2 in y and -2 in z.
            item.transform.Translate(new Vector3(0, _deckViewSettings.ItemsShift.y * _itemIndex,
                                             _deckViewSettings.ItemsShift.z * _itemIndex), Space.World);

            // Must come after the translate so the first slot gets a zero offset.
            _itemIndex++;
        }

        public override void PerformItemStartDrag(BaseScrollViewItem item)
        {
            base.PerformItemStartDrag(item);

            // Puts the dragged item at z = -15, keeping its x and y, so it is placed apart from
            // the stacked slots' depths.
            item.transform.position = new Vector3(item.transform.position.x, item.transform.position.y, -15f);

            // Hides the matching slot's content during the drag, so only the dragged copy is
            // visible. A guardian match ends the method before the spell check.
            var gItem = item as DeckGuardianCardView;

            if(gItem != null)
            {
                ChangeVisible(gItem.Guardian.Id, false);
                return;
            }

            var item_ = item as DeckSpellCardView;

            if(item_ != null)
            {
                ChangeVisible(item_.GameSpell.Id, false);
            }
        }

        public override void PerformItemEndDrag(BaseScrollViewItem item, DropArea dropArea)
        {
            base.PerformItemEndDrag(item, dropArea);

            // A drop outside any area cancels the drag, so the hidden slot content is shown again.
            if(dropArea == null)
            {
                var gItem = item as DeckGuardianCardView;

                if(gItem != null)
                {
                    ChangeVisible(gItem.Guardian.Id, true);
                    return;
                }

                var item_ = item as DeckSpellCardView;

                if(item_ != null)
                {
                    ChangeVisible(item_.GameSpell.Id, true);
                }
            }
            else if(dropArea == _deckViewSettings.GuardiansCollectionDropArea && dropArea.IsDropAccepted(item))
            {
                RemoveCard(item);
				
                if(_deckViewSettings.GuardiansCollectionNew != null)
                {
                    _deckViewSettings.GuardiansCollectionNew.ReturnCard((DeckGuardianCardView) item, true);
                }
            }
            else if(dropArea == _deckViewSettings.SpellsCollectionDropArea && dropArea.IsDropAccepted(item))
            {
                RemoveCard(item);
				
                if(_deckViewSettings.SpellsCollection != null)
                {
                    _deckViewSettings.SpellsCollection.ReturnCard((DeckSpellCardView) item, false);
                }
            }
        }

        public override void PerformItemClick(BaseScrollViewItem item)
        {
            // A click can land on a card view inside a slot, so the slot is found via the parent
            // hierarchy. The base click handling is not called.
            var slot = item as DeckSlotView ?? item.GetComponentInParent<DeckSlotView>();

            if(slot != null) InvokeItemClicked(slot);
        }

        public bool IsDeckFull()
        {
            return Array.Exists(Items, (slot) => slot.IsEmpty);
        }

        public bool GuardianAlreadyInDeck(int guardianId)
        {
            // Matches on the guardian's Identifier number, not its Id.
            for(int i = 0; i < Items.Length; i++)
            {
                if(Items[i].GuardianCard != null && Items[i].GuardianCard.Guardian.Identifier == guardianId) return true;
            }

            return false;
        }

        public bool SpellAlreadyInDeck(string spellId)
        {
            for(int i = 0; i < Items.Length; i++)
            {
                if(Items[i].SpellCard != null && Items[i].SpellCard.GameSpell.Identifier == spellId) return true;
            }

            return false;
        }

        public void ReturnCard(int slotIndex)
        {
            // If the slot at slotIndex holds a guardian, that card is removed. Otherwise the slot
            // is treated as a spell slot.
            var itemForRemove = GetItem(slotIndex).GuardianCard;

            if(itemForRemove != null)
            {
                // Looks the slot up again by card reference. OnRemoveCard fires before Init(null),
                // so handlers still see the card in the slot.
                var slot = Array.Find(Items, (i) => i.GuardianCard == itemForRemove);

                if(slot != null)
                {
                    InvokeOnRemoveCard(this, slot);
                    slot.Init((GameUnit) null);
                }

                if (_deckViewSettings.GuardiansCollectionNew != null)
                {
                    // Unlike a drag removal, this path does not compact the remaining slots.
                    _deckViewSettings.GuardiansCollectionNew.ReturnCard(itemForRemove, false);
                }
            }
            else
            {
                var spellForRemove = GetItem(slotIndex).SpellCard;

                var slot = Array.Find(Items, (i) => i.SpellCard == spellForRemove);

                if(slot != null)
                {
                    InvokeOnRemoveCard(this, slot);
                    slot.Init((GameSpell) null);
                }

                if(_deckViewSettings.SpellsCollection != null)
                {
                    _deckViewSettings.SpellsCollection.ReturnCard(spellForRemove, false);
                }
            }
        }

        public void RemoveSpellNotification(ObjectId cardId)
        {
            // No break: every slot holding a card with this Id loses its "new" label.
            for(int i = 0; i < Items.Length; i++)
            {
                if(Items[i].SpellCard != null && Items[i].SpellCard.GameSpell.Id == cardId)
                {
                    Items[i].SpellCard.SpellCardView.SetNewLabel(false);
                }
            }
        }

        public void RemoveGuardianNotification(ObjectId cardId)
        {
            for(int i = 0; i < Items.Length; i++)
            {
                if(Items[i].GuardianCard != null && Items[i].GuardianCard.Guardian.Id == cardId)
                {
                    Items[i].GuardianCard.GuardianCardView.SetNewLabel(false);
                }
            }
        }

        #endregion
		
        #region Protected methods

        protected virtual void InvokeOnInsertCard(DeckView deck, DeckSlotView slot)
        {
            // Copying the delegate first keeps a concurrent unsubscribe from nulling it between
            // the check and the call.
            var handler = OnInsertCard;
            if(handler != null) handler(deck, slot);
        }

        protected virtual void InvokeOnRemoveCard(DeckView deck, DeckSlotView slot)
        {
            var handler = OnRemoveCard;
            if(handler != null) handler(deck, slot);
        }
		
        #endregion
		
        #region Private methods

        protected override void OnEnable()
        {
            base.OnEnable();

            // Builds slots that Init deferred because the view was inactive, and does nothing if
            // they already exist.
            if(_inited && !_filled) Fill();

            // Paired with the unsubscribe in OnDisable, so repeated enable and disable cycles
            // leave one subscription.
            ScrollableArea.OnScroll += ScrollableAreaOnScroll;
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            ScrollableArea.OnScroll -= ScrollableAreaOnScroll;
        }

        private void ScrollableAreaOnScroll(tk2dUIScrollableArea scrollableArea)
        {
            for(int i = 0; i < Items.Length; i++)
            {
                // Scrolling moves the slots, so each slot's drop area recomputes its bounds to
                // keep drop hit-testing aligned.
                Items[i].Settings.DropArea.RecalculateBounds();
            }
        }

        private void FillAsync()
        {
            // fill units
            if(_guardians != null)
            {
                // Builds UnitsDeckSize slots. When the deck size exceeds the list, the extra slots
                // get null and stay empty: a size of 5 with 3 guardians fills slots 0–2 and leaves
                // 3–4 empty.
                for(int i = 0; i < _userInfo.UserChampions.UnitsDeckSize; i++)
                {
                    var slot = CreateItemInstance();
                    AddItem(slot);

                    var champion = i < _guardians.Count ? _guardians[i] : null;

                    slot.Init(champion);
                    slot.IsCheckable = false;
                    slot.IsDraggable = false;

                    // update new cards partners labels
                    var newLabel = CacheUtil.IsNewCard(SubscriberType.GuardiansType + "_" + (i+1), SubscriberType.GuardiansType.ToString());
                    slot.SetNewLabel(newLabel);
                    slot.SetLockMode(false, 0);
                }

                // fill available empty unit slots
                if(_userInfo.DeckSlotsOpenInfo.UnitSlotOpensCount > 0)
                {
                    // Appends locked placeholders after the open guardian slots. They get no card,
                    // and the lock shows the level that opens them.
                    for(int i = 0; i < _userInfo.DeckSlotsOpenInfo.UnitSlotOpensCount; i++)
                    {
                        var slot = CreateItemInstance();
                        AddItem(slot);

                        slot.IsCheckable = false;
                        slot.IsDraggable = false;
                        slot.SetLockMode(true, _userInfo.DeckSlotsOpenInfo.UnitSlotOpensLevel);
                    }
                }
            }

            // fill spells
            if(_spells != null)
            {
                // Spell slots come after all guardian slots in Items, built the same way from
                // SpellsDeckSize and the spell list.
                for(int i = 0; i < _userInfo.UserChampions.SpellsDeckSize; i++)
                {
                    var slot = CreateItemInstance();
                    AddItem(slot);

                    var spell = i < _spells.Count ? _spells[i] : null;

                    slot.Init(spell);
                    slot.IsCheckable = false;
                    slot.IsDraggable = false;

                    // update new cards partners labels
                    var newLabel = CacheUtil.IsNewCard(SubscriberType.SpellsType + "_" + (i+1), SubscriberType.SpellsType.ToString());
                    slot.SetNewLabel(newLabel);
                    slot.SetLockMode(false, 0);
                }

                // fill available empty spell slots
                if(_userInfo.DeckSlotsOpenInfo.SpellSlotOpensCount > 0)
                {
                    for(int i = 0; i < _userInfo.DeckSlotsOpenInfo.SpellSlotOpensCount; i++)
                    {
                        var slot = CreateItemInstance();
                        AddItem(slot);

                        slot.IsCheckable = false;
                        slot.IsDraggable = false;
                        slot.SetLockMode(true, _userInfo.DeckSlotsOpenInfo.SpellSlotOpensLevel);
                    }
                }
            }

            // Shrinks the scroll content by the total stacking offset less the correction. With 8
            // slots, y = 1 and a correction of 0.5, it subtracts 1 × 7 − 0.5 = 6.5.
            ScrollableArea.ContentLength -= _deckViewSettings.ItemsShift.y * (_itemIndex - 1) - _deckViewSettings.ContentLengthCorrection;
            _filled = true;
        }

        /// <summary>
        /// Matches on card Id against guardians first, then spells, and stops at the first matching
        /// slot.
        /// </summary>
        private void ChangeVisible(ObjectId userId, bool flag)
        {
            foreach(var slot in Items)
            {
                if(slot.GuardianCard != null && slot.GuardianCard.Guardian.Id == userId)
                {
                    slot.SetContentVisibility(flag);
                    return;
                }

                if(slot.SpellCard != null && slot.SpellCard.GameSpell.Id == userId)
                {
                    slot.SetContentVisibility(flag);
                    return;
                }
            }
        }

        private void RemoveCard(BaseScrollViewItem card)
        {
            var gcard = card as DeckGuardianCardView;

            if(gcard != null)
            {
                // The slot is found by card reference. The event fires before clearing, and the
                // guardian slots are then compacted.
                var slot = Array.Find(Items, (i) => i.GuardianCard == gcard);

                if(slot != null)
                {
                    InvokeOnRemoveCard(this, slot);
                    slot.Init((GameUnit) null);
                }
                SortActiveGuardiansSlots();
            }
            else if(card is DeckSpellCardView)
            {
                // The same flow for spells, ending in compaction of the spell slots.
                var slot = Array.Find(Items, (i) => i.SpellCard == card);

                if(slot != null)
                {
                    InvokeOnRemoveCard(this, slot);
                    slot.Init((GameSpell) null);
                }
                SortActiveSpellsSlots();
            }
        }

        /// <summary>
        /// Moves cards forward into empty slots. Each empty slot i takes the card of the first
        /// non-empty slot whose CurrentIndex is greater than i, and that slot is cleared. Example:
        /// [A, empty, C] becomes [A, C, empty].
        /// </summary>
        private void SortActiveGuardiansSlots()
        {
            for(var i = 0; i < Items.Length; i++)
            {
                var slot = Items[i];

                if(!slot.IsEmpty) continue;
                // Compares CurrentIndex with the array position i, so it relies on slots keeping
                // CurrentIndex equal to their place in Items.
                var slotWithGuardian = Array.Find(Items, (e) => !e.IsEmpty && e.CurrentIndex > i);

                if(slotWithGuardian == null) continue;

                if(slotWithGuardian.GuardianCard != null)
                {
                    Items[i].InsertCard(slotWithGuardian.GuardianCard);
                }
                slotWithGuardian.Init((GameUnit) null);
            }
        }

        /// <summary>
        /// The spell counterpart of SortActiveGuardiansSlots, moving SpellCard entries forward.
        /// </summary>
        private void SortActiveSpellsSlots()
        {
            for(var i = 0; i < Items.Length; i++)
            {
                var slot = Items[i];

                if(!slot.IsEmpty) continue;
                var slotWithSpell = Array.Find(Items, (e) => !e.IsEmpty && e.CurrentIndex > i);

                if(slotWithSpell == null) continue;

                if(slotWithSpell.SpellCard != null)
                {
                    Items[i].InsertCard(slotWithSpell.SpellCard);
                }
                slotWithSpell.Init((GameSpell) null);
            }
        }

        #endregion
    }
}
