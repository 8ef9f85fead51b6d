/*
 * Shows the player's guardians as a paged, filtered and sorted card list, and lets a card be
 * dragged into deck slots or tapped to open a details popup. Init stores the data and calls Fill.
 * Fill filters and sorts only once the base tutorial is done, sizes the page switcher and shows
 * page 0 through InitList. Starting a drag spawns a copy in the list while the original moves.
 * OnEndDragHandler then inserts the guardian into _deck, sends it back with a toast, or raises
 * OnNullDropArea. ReturnCard undoes an insert by clearing IsInDeck on the data and flying the card
 * back.
 */
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.Models.Extensions;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New.DeckBuilder.Filters;
using Minonix.Client.Gui.Views.New.DeckBuilder.Filters.Strategies;
using Minonix.Client.Gui.Views.New.DeckBuilder.Sorting;
using Minonix.Client.Gui.Views.New.DeckBuilder.Sorting.Guardians;
using Minonix.Client.Gui.Views.New.DropAreas;
using Minonix.Client.Gui.Views.New.GuardianDetails.Domain;
using Minonix.Client.Gui.Widgets.tk2d;
using Minonix.Client.Gui.Widgets.tk2d.PoolList;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Client.SmartLocalizationHelpers;
using JetBrains.Annotations;
using Motor.Model;
using Motor.Shared;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New.DeckBuilder
{
    public class GuardiansPoolList : FiltredPoolList<DeckGuardianCardView, GameUnit>
    {
        /// <summary>
        /// Template for every list item and for the copy spawned when a drag starts.
        /// </summary>
        [SerializeField, UsedImplicitly]
        private DeckGuardianCardView _prefab;
        /// <summary>
        /// Its world position is where every toast in this class appears.
        /// </summary>
        [SerializeField, UsedImplicitly]
        private Transform _notification;
        /// <summary>
        /// Target for ReturnCard's fly-back when no active list card shows the returned guardian.
        /// </summary>
        [SerializeField, UsedImplicitly]
        private Transform _moveCardFromDeckPosition;

        private BaseGuardianCardDetailsPopup _guardianCardDetailsPopup;

        /// <summary>
        /// Index of the item whose details popup is open; OnHideViewComplete uses it to reattach
        /// that item's click handler.
        /// </summary>
        private int _currentIndex;
        public event System.Action OnAddGuardian;
        public event System.Action<DeckGuardianCardView> OnNullDropArea;
        public event System.Action OnBeginDrag;
        public bool IsTutorial { get; set; }

        /// <summary>
        /// Duration passed to every Go.to tween in this class.
        /// </summary>
        private float _moveCardSpeed = 0.2f;
        private GoEaseType _moveCardType = GoEaseType.SineInOut;

        #region Dependencies

        [UsedImplicitly, Inject]
        public IApp App { get; set; }

        [UsedImplicitly, Inject]
        public IViewManager ViewManager { get; set; }

        #endregion

        #region Overrides of PoolList<CardView,GameGuardian>

        protected override GameObject Prefab { get { return _prefab.gameObject; } }

        /// <summary>
        /// Marks the list as set up and not yet filled before Fill runs, so if Fill returns early
        /// on an inactive object, _filled stays false.
        /// </summary>
        internal override void Init(List<GameUnit> dataList)
        {
            base.Init(dataList);
            _inited = true;
            _filled = false;
            Fill();
        }

        /// <summary>
        /// Maps page pageNumber onto the reused Items: slot k shows data index
        /// pageNumber*CountOnPage+k, and slots past the end of the data are hidden. Items needs at
        /// least CountOnPage entries. Example: CountOnPage 8, page 2 and 20 guardians give indices
        /// 16 to 23, so slots 0 to 3 show guardians 16 to 19 and slots 4 to 7 are deactivated.
        /// </summary>
        internal override void InitList(int pageNumber)
        {
            // Uses the filtered list when one exists and falls back to all data.
            List<GameUnit> guardians = _itemsFilteredData ?? _itemsData;
            int beginIndex = pageNumber*CountOnPage;
            int endIndex = beginIndex + CountOnPage;
            int itemIndex = 0;
            for (int i = beginIndex; i < endIndex; i++)
            {
                DeckGuardianCardView itemGuardian = Items[itemIndex];
                if (i < guardians.Count)
                {
                    itemGuardian.gameObject.SetActive(true);
                    itemGuardian.Init(guardians[i]);
                    InitItemData(itemGuardian);
                }
                else
                {
                    itemGuardian.gameObject.SetActive(false);
                }
                itemIndex++;
            }
        }

        /// <summary>
        /// Takes a guardian back out of the deck: every list item with the same Id is reset, and
        /// each matching entry in _itemsData gets IsInDeck false. With animate, item flies to the
        /// last active matching list card at full scale. If no matching card is active, it flies to
        /// _moveCardFromDeckPosition and shrinks to 0.1. It is destroyed when the tween ends, or at
        /// once without animate.
        /// </summary>
        internal override void ReturnCard(DeckGuardianCardView item, bool animate = false)
        {
            ObjectId id = item.Guardian.Id;
            Vector3 localDeckPosition = Vector3.zero;
            foreach (var guardian in Items)
            {
                if(guardian.Guardian != null && guardian.Guardian.Id == id)
                {
                    guardian.ReturnCard();
                    if (guardian.isActiveAndEnabled)
                    {
                        localDeckPosition = guardian.Transform.position;
                    }
                }
            }
            for (int i = 0; i < _itemsData.Count; i++)
            {
                if (_itemsData[i].Id == id)
                {
                    _itemsData[i].IsInDeck = false;
                }
            }

            if (animate)
            {
                item.ReturnCard();
                GoTweenConfig scaleTweenConfig = new GoTweenConfig();
                // Zero here means the loop found no active list card for this guardian.
                if (localDeckPosition == Vector3.zero)
                {
                    localDeckPosition = _moveCardFromDeckPosition.position;
                    scaleTweenConfig.scale(new Vector3(0.1f, 0.1f, 0.1f), false);
                }
                else
                {
                    scaleTweenConfig.scale(Vector3.one, false);
                }
                scaleTweenConfig.position(localDeckPosition, false);
                scaleTweenConfig.setEaseType(_moveCardType);
                // The destroy waits for the tween, so the card stays visible while it moves.
                scaleTweenConfig.onComplete(tween => { Destroy(item.gameObject); });
                Go.to(item.Transform, _moveCardSpeed, scaleTweenConfig);
            }
            else
            {
                Destroy(item.gameObject);
            }
        }
        
        /// <summary>
        /// Items without a guardian keep their current draggable flag.
        /// </summary>
        internal override void SetDraggingActive(bool isActive)
        {
            foreach (var item in Items)
            {
                if (item.Guardian != null)
                {
                    item.IsDraggable = isActive;
                }
            }
        }

        /// <summary>
        /// Does nothing while the object is inactive in the hierarchy, and _filled keeps its value.
        /// Before the base tutorial is completed, the data is shown unfiltered and in its given
        /// order. The page count is ceil(count / CountOnPage) with float division: 17 cards at 8
        /// per page give 2.125, so 3 pages, and an empty list gives 0.
        /// </summary>
        protected override void Fill()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            if (App.UserInfo.BaseTutorialCompleted)
            {
                Filter();
                Sorting();
            }
            else
            {
                _itemsFilteredData = _itemsData;
            }
            // Without data the page switcher bar is not reinitialised.
            if(_itemsData != null) {
                float cardCount = _itemsData.Count;
                if (_itemsFilteredData != null)
                {
                    cardCount = _itemsFilteredData.Count;
                }
                _contentSwitcherBar.Init(Mathf.CeilToInt(cardCount / CountOnPage), 0);
            }
            InitList(0);
            _filled = true;
        }

        /// <summary>
        /// Ignored in tutorial mode. Clears the guardian's new marker in the deck and on the card,
        /// then opens the unlocked or locked details popup. It remembers the item index so the
        /// click handler can be reattached when the popup hides.
        /// </summary>
        protected override void OnItemClickHandler(BaseScrollViewItem scrollItem)
        {
            if (IsTutorial)
            {
                return;
            }
            base.OnItemClickHandler(scrollItem);
            var guardianCardView = (DeckGuardianCardView) scrollItem;
            GameUnit gameGuardian = guardianCardView.Guardian;
            _deck.RemoveGuardianNotification(gameGuardian.Id);
            guardianCardView.GuardianCardView.SetNew(false);
            guardianCardView.GuardianCardView.SetNewLabel(false);
           
            _currentIndex = scrollItem.CurrentIndex;
            bool isObeliskCard = false;
            // Only a locked guardian is checked against obelisks: InObelisk is true when any
            // non-tutorial obelisk lists a unit with the same BaseId.
            if (!gameGuardian.Available) {
                isObeliskCard = App.Obelisks.Exists(o => !o.IsTutorialObelisk && o.Units != null && o.Units.Any(u => u.BaseId == gameGuardian.BaseId));
            }
            string popupName    = gameGuardian.Available ? "GuardianCardDetailsPopup" : "LockedGuardianCardDetailsPopup";
            _guardianCardDetailsPopup = ViewManager.AddView(popupName, new GuardianDetailsData
            {
                GameUnit = gameGuardian,
                IsCanUpgradeEvolve = gameGuardian.Available,
                InObelisk = isObeliskCard,
                CanShowCardPiecesCounter = true,
                FindElementIns = App.UserInfo.CampaignProgress.GetFindElementIns<Unit>(gameGuardian.BaseId)
            }) as BaseGuardianCardDetailsPopup;
            // Subscribed each time a popup opens and removed again in OnHideViewComplete, so
            // handlers do not pile up.
            _guardianCardDetailsPopup.OnHideViewComplete += OnHideViewComplete;
        }

        /// <summary>
        /// Raises OnBeginDrag first. It then builds a copy of the dragged card with the same
        /// parent, position and index, and adds it with AddItemNew, so the list keeps a card in
        /// that place while the original is dragged. The copy takes over the glow and pointer
        /// animation.
        /// </summary>
        protected override void OnBeginDragHandler(BaseScrollViewItem item)
        {
            if(OnBeginDrag != null)
            {
                OnBeginDrag();
            }

            DeckGuardianCardView card = Instantiate(_prefab);
            DeckGuardianCardView guardian = (DeckGuardianCardView)item;
            card.Init(guardian.Guardian);
            guardian.Transform.localScale = new Vector3(0.8f, 0.8f, 0.8f); 
            card.Transform.parent = item.Transform.parent;
            card.Transform.localPosition = item.Transform.localPosition;
            card.CurrentIndex = item.CurrentIndex;
            card.GuardianCardView.Glow = guardian.GuardianCardView.Glow;
            card.GuardianCardView.PointerAnimation = guardian.GuardianCardView.PointerAnimation;
            AddItemNew(card, item.CurrentIndex);
            base.OnBeginDragHandler(item);
        }

        protected override void OnEnterDropArea(BaseScrollViewItem baseScrollViewItem, DropArea dropArea)
        {
            if (dropArea is SlotDropArea)
            {
                SetActiveSlot(dropArea, true);
            }
        }

        protected override void OnExitDropArea(BaseScrollViewItem baseScrollViewItem, DropArea dropArea)
        {
            if (dropArea is SlotDropArea)
            {
                SetActiveSlot(dropArea, false);
            }
        }

        /// <summary>
        /// Lights or clears every deck slot whose settings point at dropArea: with flag true the
        /// border is lit, the content hidden and the slot image masked, and false reverses this.
        /// </summary>
        private void SetActiveSlot(DropArea dropArea, bool flag)
        {
            for (int i = 0; i < _deck.Items.Length; i++)
            {
                if (_deck.Items[i].Settings.DropArea != dropArea)
                {
                    continue;
                }
                _deck.Items[i].HighlightBorder(flag);
                _deck.Items[i].SetContentVisibility(!flag);
                _deck.Items[i].ShowMaskOnSlotImage(flag, false);
            }
        }

        /// <summary>
        /// Ends a drag: clears the drag-state visual and the slot highlight, then handles three
        /// destinations. With no area, the card is tweened back and OnNullDropArea is raised. A
        /// specific slot in _dropAreas puts the guardian in that slot, and _mainDropArea puts it in
        /// a free slot. A guardian whose Identifier is already in the deck is tweened back with the
        /// card-used toast.
        /// </summary>
        protected override void OnEndDragHandler(BaseScrollViewItem item, DropArea dropArea)
        {
            if (item.DragState != null)
            {
                item.DragState.SetActive(false);
            }
            SetActiveSlot(dropArea, false);

            // A rejected or missing drop area sends the drag item back to its start position and
            // destroys it when the tween ends; a non-null area still goes on to the checks below.
            if(dropArea == null || !dropArea.IsDropAccepted(item))
            {
                Go.to(_dragItem.Transform, _moveCardSpeed, new GoTweenConfig()
                    .localPosition(_dragItemInitPos, false)
                    .scale(Vector3.one, false)
                    .setEaseType(_moveCardType)
                    .onComplete(e =>
                    {
                        Destroy(_dragItem.gameObject);
                    }));
            }

            if (dropArea == null)
            {
                if (OnNullDropArea != null)
                {
                    OnNullDropArea((DeckGuardianCardView)item);
                }
                return;
            }

            // A match at index i ties the area to deck slot i, which _deck.ReturnCard(i) uses; the
            // last entry of _dropAreas is left out of this search.
            for(int i = 0; i < _dropAreas.Count - 1; i++)
            {
                if(_dropAreas[i] == dropArea)
                {
                    if (_deck.GuardianAlreadyInDeck(((DeckGuardianCardView)item).Guardian.Identifier))
                    {
                        Go.to(_dragItem.Transform, _moveCardSpeed, new GoTweenConfig()
                            .localPosition(_dragItemInitPos, false)
                            .scale(Vector3.one, false)
                            .setEaseType(_moveCardType)
                            .onComplete(e =>
                            {
                                Destroy(_dragItem.gameObject);
                                ToastNotification.Instance.Show(LocalizedTextKey.ToastCardUsed.GetTextValueOrKeyname(), 0.45f, _notification.position, 85);
                            }));
                    }
                    else
                    {
                        // IsDeckFull is true while a slot is free: with none free, the card in
                        // slot i is returned first so the new guardian takes that slot.
                        if (!_deck.IsDeckFull())
                        {
                            _deck.ReturnCard(i);
                        }
                        // Marks the original list item as placed in the deck.
                        Items[item.CurrentIndex].OnEndDragToDeck();
                        // Detaches the list handlers from the drag item before it is destroyed, so
                        // it raises no further list events.
                        _dragItem.OnItemClick -= OnItemClickHandler;
                        _dragItem.BeginDrag -= OnBeginDragHandler;
                        _dragItem.OnEndDrag -= OnEndDragHandler;
                        _deck.InsertCard(((DeckGuardianCardView)_dragItem).Guardian);
                        if (OnAddGuardian != null) OnAddGuardian();
                        Destroy(_dragItem.gameObject);
                    }
                    return;
                }
            }

            // IsDeckFull is true while a slot is free: then a guardian not yet in the deck is
            // inserted; with no slot free it gets the no-empty-slots toast.
            if (_mainDropArea == dropArea)
            {
                if (_deck.IsDeckFull())
                {
                    if (_deck.GuardianAlreadyInDeck(((DeckGuardianCardView)item).Guardian.Identifier))
                    {
                        Go.to(_dragItem.Transform, _moveCardSpeed, new GoTweenConfig()
                            .localPosition(_dragItemInitPos, false)
                            .scale(Vector3.one, false)
                            .setEaseType(_moveCardType)
                            .onComplete(e =>
                            {
                                Destroy(_dragItem.gameObject);
                                ToastNotification.Instance.Show(LocalizedTextKey.ToastCardUsed.GetTextValueOrKeyname(), 0.75f, _notification.position, 85);
                            }));
                    }
                    else
                    {
                        Items[item.CurrentIndex].OnEndDragToDeck();
                        _dragItem.OnItemClick -= OnItemClickHandler;
                        _dragItem.BeginDrag -= OnBeginDragHandler;
                        _dragItem.OnEndDrag -= OnEndDragHandler;
                        _deck.InsertCard(((DeckGuardianCardView) _dragItem).Guardian);
                        if (OnAddGuardian != null) OnAddGuardian();
                        Destroy(_dragItem.gameObject);
                    }
                }
                else
                {
                    if (_deck.GuardianAlreadyInDeck(((DeckGuardianCardView) item).Guardian.Identifier))
                    {
                        Go.to(_dragItem.Transform, _moveCardSpeed, new GoTweenConfig()
                            .localPosition(_dragItemInitPos, false)
                            .scale(Vector3.one, false)
                            .setEaseType(_moveCardType)
                            .onComplete(e =>
                            {
                                Destroy(_dragItem.gameObject);
                                ToastNotification.Instance.Show(LocalizedTextKey.ToastCardUsed.GetTextValueOrKeyname(), 0.75f, _notification.position, 85);
                            }));
                    }
                    else
                    {
                        // Unlike the card-used case, this toast is shown at once rather than when
                        // the tween finishes.
                        ToastNotification.Instance.Show(LocalizedTextKey.ToastNoEmptySlots.GetTextValueOrKeyname(), 0.75f, _notification.position, 85);
                        Go.to(_dragItem.Transform, _moveCardSpeed, new GoTweenConfig()
                            .localPosition(_dragItemInitPos, false)
                            .scale(Vector3.one, false)
                            .setEaseType(_moveCardType)
                            .onComplete(e =>
                            {
                                Destroy(_dragItem.gameObject);
                            }));
                    }
                }
            }
        }

        /// <summary>
        /// Applied to every item that InitList shows.
        /// </summary>
        protected override void InitItemData(DeckGuardianCardView item)
        {
            base.InitItemData(item);
            item.AcceptableDetachDirectionDeviation = 240;
        }

        /// <summary>
        /// Registers the guardian comparers for the two filter types; Dictionary.Add throws if
        /// either key is already present.
        /// </summary>
        protected override void InitializeComparers(Dictionary<CardFilterType, ICardComparer<GameUnit>> comparers)
        {
            comparers.Add(CardFilterType.All, new AllCardComparer());
            comparers.Add(CardFilterType.Locked, new LockedCardComparer());
        }

        /// <summary>
        /// Pairs each filter type with its guardian filter, under the same keys as the comparers.
        /// </summary>
        protected override void InitializeFilters(Dictionary<CardFilterType, ICardFilterStrategy<GameUnit>> filters)
        {
            filters.Add(CardFilterType.All, new AllGuardianFilter());
            filters.Add(CardFilterType.Locked, new LockedGuardianFilter());
        }

        #endregion

        #region Event Handlers
        
        /// <summary>
        /// Runs once per popup: it unsubscribes itself and reattaches the click handler to the item
        /// at _currentIndex.
        /// </summary>
        private void OnHideViewComplete(AbstractView view)
        {
            _guardianCardDetailsPopup.OnHideViewComplete -= OnHideViewComplete;
            Items[_currentIndex].OnItemClick += OnItemClickHandler;
        }

        #endregion
    }
}
