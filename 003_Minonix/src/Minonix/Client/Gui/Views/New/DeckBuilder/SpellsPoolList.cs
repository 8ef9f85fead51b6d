/*
 * Shows the player's spells as a paged pool in the deck builder and moves them into and out of the
 * deck by drag and drop. Init stores the data and calls Fill. Fill filters and sorts (only after
 * the base tutorial), sets the page count and lays out page 0 through InitList. A drag leaves a
 * placeholder copy in the pool, and OnEndDragHandler then either inserts the spell through _deck
 * or tweens the dragged copy back with a toast. ReturnCard runs the other way: it clears IsInDeck
 * on pool items and data and animates the deck card home.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New.DeckBuilder.Filters;
using Minonix.Client.Gui.Views.New.DeckBuilder.Filters.Strategies;
using Minonix.Client.Gui.Views.New.DeckBuilder.Sorting.Spells;
using Minonix.Client.Gui.Views.New.DropAreas;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Widgets.tk2d;
using Minonix.Client.Gui.Widgets.tk2d.PoolList;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Client.SmartLocalizationHelpers;
using JetBrains.Annotations;
using UnityEngine;
using ICardComparerOfSpell = Minonix.Client.Gui.Views.New.DeckBuilder.Sorting.ICardComparer<Minonix.Client.Common.Models.GameSpell>;

namespace Minonix.Client.Gui.Views.New.DeckBuilder {
    public class SpellsPoolList : FiltredPoolList<DeckSpellCardView, GameSpell> {
        [SerializeField]
        [UsedImplicitly]
        private DeckSpellCardView _prefab;

        /// <summary>
        /// Anchor whose world position is where every toast from ShowToast appears.
        /// </summary>
        [SerializeField]
        [UsedImplicitly]
        private Transform _notification;

        /// <summary>
        /// Target of the animated return when no visible pool card matches the returned spell;
        /// there the card shrinks instead of landing on a pool card.
        /// </summary>
        [SerializeField]
        [UsedImplicitly]
        private Transform _moveCardFromDeckPosition;

        private BaseSpellCardDetailsPopup _spellCardDetailsPopup;
        /// <summary>
        /// Index of the last clicked item, kept so OnHideViewComplete can subscribe the click
        /// handler on that same item again.
        /// </summary>
        private int _currentIndex;
        /// <summary>
        /// Tween duration in seconds for the animated ReturnCard. MoveDragItemBack uses its own 0.1
        /// seconds, but both use _moveCardType.
        /// </summary>
        private float _moveCardSpeed = 0.2f;
        private GoEaseType _moveCardType = GoEaseType.SineInOut;

        /// <summary>
        /// Raised after a dragged spell has been inserted into the deck.
        /// </summary>
        public event Action OnAddSpell;
        /// <summary>
        /// Raised with the dragged card when a drag ends outside every drop area, after the
        /// move-back tween has started.
        /// </summary>
        public event Action<DeckSpellCardView> OnNullDropArea;
        /// <summary>
        /// Raised at the very start of a drag, before the placeholder is created.
        /// </summary>
        public event Action OnBeginDrag;

        /// <summary>
        /// While true, clicks on pool items are ignored, so no details popup opens and no
        /// notification is cleared.
        /// </summary>
        public bool IsTutorial { get; set; }

        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; set; }

        /// <summary>
        /// The same prefab is instantiated for the pool items and for the placeholder left behind
        /// while dragging.
        /// </summary>
        protected override GameObject Prefab => _prefab.gameObject;

        /// <summary>
        /// _filled is cleared before Fill, so it only becomes true if Fill gets past its
        /// active-in-hierarchy check; on an inactive object the list stays unfilled.
        /// </summary>
        internal override void Init(List<GameSpell> dataList) {
            base.Init(dataList);
            _inited = true;
            _filled = false;
            Fill();
        }

        /// <summary>
        /// Maps data indexes first..last-1 onto Items[0..CountOnPage-1], using filtered data when
        /// present. Example: CountOnPage 8, page 2 and 20 spells give indexes 16 to 23, so Items 0
        /// to 3 show spells 16 to 19 and Items 4 to 7 are hidden. Items must hold at least
        /// CountOnPage entries.
        /// </summary>
        internal override void InitList(int pageNumber) {
            var spells = _itemsFilteredData ?? _itemsData;
            var first = pageNumber * CountOnPage;
            var last = first + CountOnPage;
            var itemIndex = 0;
            for (var dataIndex = first; dataIndex < last; dataIndex++) {
                var card = Items[itemIndex];
                if (dataIndex < spells.Count) {
                    card.gameObject.SetActive(true);
                    card.Init(spells[dataIndex]);
                    InitItemData(card);
                } else {
                    card.gameObject.SetActive(false);
                }
                itemIndex++;
            }
        }

        /// <summary>
        /// Every pool item showing the same spell Id is reset. IsInDeck is cleared on each matching
        /// data entry, so later filtering and sorting treat the card as free again. If several
        /// matching items are active, the last one found gives the animation target.
        /// </summary>
        internal override void ReturnCard(DeckSpellCardView item, bool animate = false) {
            var spellId = item.GameSpell.Id;
            var targetPosition = Vector3.zero;
            foreach (var card in Items) {
                if (card.GameSpell == null || card.GameSpell.Id != spellId) continue;

                card.ReturnCard();
                if (card.isActiveAndEnabled) {
                    targetPosition = card.Transform.position;
                }
            }

            foreach (var spell in _itemsData) {
                if (spell.Id == spellId) {
                    spell.IsInDeck = false;
                }
            }

            // The deck card flies to the visible pool card at full scale. If none was found and
            // the target is still Vector3.zero, it flies to _moveCardFromDeckPosition while
            // shrinking to 0.1. It is destroyed when the tween completes, or at once without
            // animation.
            if (animate) {
                item.ReturnCard();
                var config = new GoTweenConfig();
                if (targetPosition == Vector3.zero) {
                    targetPosition = _moveCardFromDeckPosition.position;
                    config.scale(new Vector3(0.1f, 0.1f, 0.1f), false);
                } else {
                    config.scale(Vector3.one, false);
                }
                config.position(targetPosition, false);
                config.setEaseType(_moveCardType);
                config.onComplete(tween => Destroy(item.gameObject));
                Go.to(item.Transform, _moveCardSpeed, config);
            } else {
                Destroy(item.gameObject);
            }
        }

        /// <summary>
        /// Only items bound to a spell are toggled; items with no GameSpell keep their current drag
        /// state.
        /// </summary>
        internal override void SetDraggingActive(bool isActive) {
            foreach (var card in Items) {
                if (card.GameSpell != null) {
                    card.IsDraggable = isActive;
                }
            }
        }

        /// <summary>
        /// Does nothing while the object is inactive in the hierarchy. Before the base tutorial is
        /// done, no filter or sort runs and the filtered list is the full data list.
        /// </summary>
        protected override void Fill() {
            if (!gameObject.activeInHierarchy) return;

            if (App.UserInfo.BaseTutorialCompleted) {
                Filter();
                Sorting();
            } else {
                _itemsFilteredData = _itemsData;
            }

            if (_itemsData != null) {
                // count is a float so the division keeps its fraction and CeilToInt rounds up: 20
                // spells with 8 per page give 2.5, so 3 pages.
                float count = _itemsData.Count;
                if (_itemsFilteredData != null) {
                    count = _itemsFilteredData.Count;
                }
                _contentSwitcherBar.Init(Mathf.CeilToInt(count / CountOnPage), 0);
            }

            InitList(0);
            _filled = true;
        }

        protected override void OnItemClickHandler(BaseScrollViewItem scrollItem) {
            // Tutorial mode drops the click before any state changes.
            if (IsTutorial) return;

            base.OnItemClickHandler(scrollItem);
            var curSpell = (DeckSpellCardView) scrollItem;
            // Opening the details clears the spell's notification in the deck and both of the
            // card's new markers.
            _deck.RemoveSpellNotification(curSpell.GameSpell.Id);
            curSpell.SpellCardView.SetNew(false);
            curSpell.SpellCardView.SetNewLabel(false);
            _currentIndex = scrollItem.CurrentIndex;

            // For a locked spell, InObelisk is true when any non-tutorial obelisk with a spell
            // list holds a spell of the same BaseId; available spells pass false.
            var inObelisk = false;
            if (!curSpell.GameSpell.Available) {
                inObelisk = App.Obelisks.Exists(obelisk => !obelisk.IsTutorialObelisk && obelisk.Spells != null &&
                                                           obelisk.Spells.Any(spell => spell.BaseId == curSpell.GameSpell.BaseId));
            }

            // Available spells get the evolve-capable details popup; locked ones get the locked
            // variant with IsCanEvolve false.
            var popupName = curSpell.GameSpell.Available ? "SpellCardDetailsPopup" : "LockedSpellCardDetailsPopup";
            _spellCardDetailsPopup = (BaseSpellCardDetailsPopup) ViewManager.AddView(popupName, new SpellDetailsVO {
                GameSpell = curSpell.GameSpell,
                IsCanEvolve = curSpell.GameSpell.Available,
                InObelisk = inObelisk,
                CanShowCardPiecesCounter = true,
                FindElementIns = App.UserInfo.CampaignProgress.GetFindElementIns<Motor.Model.Spell>(curSpell.GameSpell.BaseId)
            });
            // OnHideViewComplete removes this subscription itself, so each popup's hide is handled
            // once.
            _spellCardDetailsPopup.OnHideViewComplete += OnHideViewComplete;
        }

        /// <summary>
        /// A placeholder copy is built at the dragged card's parent, local position and index, with
        /// the same glow and pointer animation. It is added to the pool before the base handler
        /// starts the drag, so the pool keeps its layout while the original shrinks to 0.8.
        /// </summary>
        protected override void OnBeginDragHandler(BaseScrollViewItem item) {
            OnBeginDrag?.Invoke();

            var placeholder = Instantiate(_prefab);
            var draggedCard = (DeckSpellCardView) item;
            placeholder.Init(draggedCard.GameSpell);
            draggedCard.Transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            placeholder.transform.parent = item.transform.parent;
            placeholder.transform.localPosition = item.transform.localPosition;
            placeholder.CurrentIndex = item.CurrentIndex;
            placeholder.SpellCardView.Glow = draggedCard.SpellCardView.Glow;
            placeholder.SpellCardView.PointerAnimation = draggedCard.SpellCardView.PointerAnimation;
            AddItemNew(placeholder, item.CurrentIndex);
            base.OnBeginDragHandler(item);
        }

        protected override void OnEnterDropArea(BaseScrollViewItem baseScrollViewItem, DropArea dropArea) {
            if (dropArea is SlotDropArea) {
                SetActiveSlot(dropArea, true);
            }
        }

        protected override void OnExitDropArea(BaseScrollViewItem baseScrollViewItem, DropArea dropArea) {
            if (dropArea is SlotDropArea) {
                SetActiveSlot(dropArea, false);
            }
        }

        /// <summary>
        /// The drag highlight and any slot highlight are cleared first. A refused drop on a real
        /// area tweens the card back and stops; a drop on no area tweens it back and also raises
        /// OnNullDropArea.
        /// </summary>
        protected override void OnEndDragHandler(BaseScrollViewItem item, DropArea dropArea) {
            if (item.DragState != null) {
                item.DragState.SetActive(false);
            }
            SetActiveSlot(dropArea, false);

            if (dropArea == null || !dropArea.IsDropAccepted(item)) {
                MoveDragItemBack(null);
                if (dropArea != null) return;
            }

            if (dropArea == null) {
                OnNullDropArea?.Invoke((DeckSpellCardView) item);
                return;
            }

            // Identifier, not Id, decides whether the spell is already in the deck.
            var spellIdentifier = ((DeckSpellCardView) item).GameSpell.Identifier;

            // The loop index doubles as the deck slot index passed to _deck.ReturnCard. The last
            // entry of _dropAreas is not matched here and falls through to the main-area check.
            for (var index = 0; index < _dropAreas.Count - 1; index++) {
                if (_dropAreas[index] != dropArea) continue;

                // A spell already in the deck goes back with a 0.45 second toast. Otherwise, when
                // IsDeckFull is false, the card occupying this slot is returned first and then the
                // dragged spell is inserted.
                if (_deck.SpellAlreadyInDeck(spellIdentifier)) {
                    MoveDragItemBack(() => ShowToast(LocalizedTextKey.ToastCardUsed, 0.45f));
                } else {
                    if (!_deck.IsDeckFull()) {
                        _deck.ReturnCard(index);
                    }
                    AddDragItemToDeck(item);
                }
                return;
            }

            // Drop areas other than the slots and the main area end the handler here.
            if (_mainDropArea != dropArea) return;

            // IsDeckFull is true while a slot is still empty, so a drop on the main area calls
            // AddDragItemToDeck while there is room; otherwise it is refused with a no-empty-slots toast.
            if (_deck.IsDeckFull()) {
                // A duplicate is refused with a 0.75 second toast, shown only after the dragged
                // copy is destroyed.
                if (_deck.SpellAlreadyInDeck(spellIdentifier)) {
                    MoveDragItemBack(() => ShowToast(LocalizedTextKey.ToastCardUsed, 0.75f));
                    return;
                }
                AddDragItemToDeck(item);
            } else if (_deck.SpellAlreadyInDeck(spellIdentifier)) {
                MoveDragItemBack(() => ShowToast(LocalizedTextKey.ToastCardUsed, 0.75f));
            } else {
                // Here the toast appears before the move-back starts, unlike the duplicate case
                // where it follows the destroy.
                ShowToast(LocalizedTextKey.ToastNoEmptySlots, 0.75f);
                MoveDragItemBack(null);
            }
        }

        /// <summary>
        /// The detach deviation is set after the base initialisation, so this value is the one left
        /// on the item.
        /// </summary>
        protected override void InitItemData(DeckSpellCardView item) {
            base.InitItemData(item);
            item.AcceptableDetachDirectionDeviation = 240f;
        }

        /// <summary>
        /// Spells get strategies only for the All and Locked filter types; InitializeComparers
        /// registers comparers under the same two keys, so each filter has a matching sort.
        /// </summary>
        protected override void InitializeFilters(Dictionary<CardFilterType, ICardFilterStrategy<GameSpell>> filters) {
            filters.Add(CardFilterType.All, new AllSpellFilter());
            filters.Add(CardFilterType.Locked, new LockedSpellFilter());
        }

        protected override void InitializeComparers(Dictionary<CardFilterType, ICardComparerOfSpell> comparers) {
            comparers.Add(CardFilterType.All, new AllCardComparer());
            comparers.Add(CardFilterType.Locked, new LockedCardComparer());
        }

        /// <summary>
        /// Tweens the dragged copy back to its start position and full scale over 0.1 seconds,
        /// destroys it, and only then runs afterDestroy, so a toast passed in appears after the
        /// copy is gone.
        /// </summary>
        private void MoveDragItemBack(Action afterDestroy) {
            Go.to(_dragItem.transform, 0.1f, new GoTweenConfig()
                .localPosition(_dragItemInitPos, false)
                .scale(Vector3.one, false)
                .setEaseType(_moveCardType)
                .onComplete(tween => {
                    Destroy(_dragItem.gameObject);
                    afterDestroy?.Invoke();
                }));
        }

        /// <summary>
        /// The pool item at the drag's index is marked as in the deck. The drag copy's handlers are
        /// detached before it is destroyed, so no late event reaches this list. The inserted spell
        /// is read from _dragItem, not from item.
        /// </summary>
        private void AddDragItemToDeck(BaseScrollViewItem item) {
            Items[item.CurrentIndex].OnEndDragToDeck();
            _dragItem.OnItemClick -= OnItemClickHandler;
            _dragItem.BeginDrag -= OnBeginDragHandler;
            _dragItem.OnEndDrag -= OnEndDragHandler;
            _deck.InsertCard(((DeckSpellCardView) _dragItem).GameSpell);
            OnAddSpell?.Invoke();
            Destroy(_dragItem.gameObject);
        }

        /// <summary>
        /// Looks up the localized text, falling back to the key name, and shows it at the
        /// _notification anchor for the given seconds.
        /// </summary>
        private void ShowToast(LocalizedTextKey key, float duration) {
            ToastNotification.Instance.Show(LanguageManagerExt.GetTextValueOrKeyname(key), duration, _notification.position, 85);
        }

        private void OnHideViewComplete(AbstractView view) {
            _spellCardDetailsPopup.OnHideViewComplete -= OnHideViewComplete;
            Items[_currentIndex].OnItemClick += OnItemClickHandler;
        }

        /// <summary>
        /// Each deck slot whose drop area matches is highlighted, has its content hidden and its
        /// mask shown while flag is true. Passing false restores the slot, which is how the enter
        /// and exit hover feedback pair up.
        /// </summary>
        private void SetActiveSlot(DropArea dropArea, bool flag) {
            for (var index = 0; index < _deck.Items.Length; index++) {
                var slot = _deck.Items[index];
                if (slot.Settings.DropArea != dropArea) continue;

                slot.HighlightBorder(flag);
                slot.SetContentVisibility(!flag);
                slot.ShowMaskOnSlotImage(flag, false);
            }
        }
    }
}
