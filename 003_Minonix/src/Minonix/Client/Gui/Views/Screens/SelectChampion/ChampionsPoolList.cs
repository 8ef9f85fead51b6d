/*
 * Runs the scrollable champion card list on the select-champion screen and turns a drag of a card
 * onto a slot of the champion selector into an add or change request. When a drag starts, a copy
 * of the card is put in the list at the same position, and only the dragged card is animated and
 * then destroyed. OnEndDragHandler picks the target slot and stores its index in _circleListIndex
 * and the card index in _currentListIndex. It then tweens the card and raises AddChampionSignal or
 * ChangeChampionSignal. OnCompleteSelectChampion or OnCancelSelectChampion must come back later,
 * and both read those stored indices.
 */
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.Screens.SelectChampion.Domain;
using Minonix.Client.Notifications;
using Minonix.Client.Utils;
using Minonix.Client.Gui.Views.SelectChampion;
using JetBrains.Annotations;
using UnityEngine;
using Minonix.Client.Gui.Services;
using Minonix.Client.Core;
using Minonix.Client.Gui.Widgets.tk2d.PoolList;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Client.Gui.Widgets.tk2d;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.Screens.SelectChampion
{
    /// <summary>
    /// Pool list of ChampionCardSlotView cards filled from ChampionData. The selector's slots act
    /// as drop targets.
    /// </summary>
    public class ChampionsPoolList : FiltredPoolList<ChampionCardSlotView, ChampionData>
    {
        [Inject, UsedImplicitly]
        public IViewManager ViewManager { get; private set; }

        [Inject, UsedImplicitly]
        public IApp App { get; private set; }
        
        [Inject, UsedImplicitly]
        public ISettings Settings { get; private set; }

        [SerializeField, UsedImplicitly]
        private ChampionCardSlotView _prefab;
        [SerializeField, UsedImplicitly]
        private ChampionSelector _championSelector;
        [SerializeField, UsedImplicitly]
        private Transform _centerPosition;

        internal Signal<int, int?, bool> ChangeChampionSignal { get; set; }
        internal Signal<int> AddChampionSignal { get; set; }

        /// <summary>
        /// Scale of a card parked at the centre while a paid change waits for the player to
        /// confirm.
        /// </summary>
        private readonly Vector3 _centerCardScale = new Vector3(1.2f, 1.2f, 1.2f);
        /// <summary>
        /// Scale a card shrinks to as it flies into a selector slot.
        /// </summary>
        private readonly Vector3 _topCardScale = new Vector3(.3f, .3f, .3f);

        /// <summary>
        /// Duration in seconds of every card tween in this class.
        /// </summary>
        private float _moveCardSpeed = .2f;
        private GoEaseType _moveCardType = GoEaseType.SineInOut;

        /// <summary>
        /// Index of the selector slot chosen by the last successful drop. It is read again in tween
        /// callbacks and when the request finishes.
        /// </summary>
        private int _circleListIndex;
        /// <summary>
        /// CurrentIndex of the dropped card, used as an index into Items when the add or change
        /// request completes.
        /// </summary>
        private int _currentListIndex;

        protected override GameObject Prefab
        {
            get { return _prefab.gameObject; }
        }

        /// <summary>
        /// Rebuilds _dropAreas from the selector slots and hands the same array to every card. Call
        /// it again whenever the selector's slots are rebuilt, or cards will keep targeting stale
        /// drop areas.
        /// </summary>
        public void InitDropAreas()
        {
            _dropAreas.Clear();
            for (int i = 0; i < _championSelector.ChampionSelectorItems.Count; i++)
            {
                _dropAreas.Add(_championSelector.ChampionSelectorItems[i].DropArea);
            }

            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].SetDropAreas(_dropAreas.ToArray());
            }
        }

        /// <summary>
        /// Sets up the drop areas before filling, so that freshly filled cards can already be
        /// dropped on slots.
        /// </summary>
        internal override void Init(System.Collections.Generic.List<ChampionData> dataList)
        {
            base.Init(dataList);

            InitDropAreas();

            _inited = true;
            _filled = false;
            // When the object is inactive, the list is left marked unfilled and Fill is not called
            // here.
            if (gameObject.activeInHierarchy)
                Fill();
        }

        /// <summary>
        /// Maps one page of data onto the fixed set of card views. For example, with CountOnPage 6
        /// and page 2, data indices 12 to 17 go to Items 0 to 5. If there are only 14 data entries,
        /// Items 2 to 5 are hidden. Items must hold at least CountOnPage views.
        /// </summary>
        internal override void InitList(int pageNumber)
        {
            int startIndex = pageNumber * CountOnPage;
            int finishIndex = startIndex + CountOnPage;

            int localIndex = 0;
            for (int i = startIndex; i < finishIndex; i++)
            {
                ChampionCardSlotView item = Items[localIndex];

                if (i < _itemsData.Count)
                {
                    item.gameObject.SetActive(true);
                    item.Init(_itemsData[i]);
                    // The new badge is looked up by the champion identifier under the champions
                    // subscriber type.
                    item.SetNew(CacheUtil.IsNewCard(_itemsData[i].GameChampion.Identifier.ToString(),
                        NewsNotification.SubscriberType.ChampionsType.ToString()));
                    InitItemData(item);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
                localIndex++;
            }
        }


        /// <summary>
        /// Cards are destroyed rather than pooled for reuse.
        /// </summary>
        internal override void ReturnCard(ChampionCardSlotView item, bool animate = false)
        {
            Destroy(item.gameObject);
        }

        /// <summary>
        /// Called once the server accepts an add or change. An empty slot gets the card at once.
        /// For an occupied slot the card first flies from wherever it is (the slot or the centre)
        /// into the slot. Then the list card matching the replaced champion's BaseId loses its
        /// in-deck mark, and the new champion is inserted and marked.
        /// </summary>
        internal void OnCompleteSelectChampion()
        {
            if (_championSelector.ChampionSelectorItems[_circleListIndex].CurrentItemData.IsEmptySlot)
            {
                _championSelector.ChampionSelectorItems[_circleListIndex].InsertCard(((ChampionCardSlotView) _dragItem)
                    .ChampionData.GameChampion);
                Items[_currentListIndex].SetInDeck(true);
                DeactivateDragItem();
            }
            else
            {
                Go.to(_dragItem.Transform, _moveCardSpeed, new GoTweenConfig()
                .position(_championSelector.Items[_circleListIndex].transform.position, false)
                .scale(_topCardScale, false)
                .setEaseType(_moveCardType)
                .onComplete((AbstractGoTween e) =>
                {
                    for (int i = 0; i < Items.Count; i++)
                    {
                        if (Items[i].ChampionData.GameChampion.BaseId == _championSelector.ChampionSelectorItems[
                                _circleListIndex].CurrentItemData.Champion.BaseId)
                        {
                            Items[i].SetInDeck(false);
                            break;
                        }
                    }

                    _championSelector.ChampionSelectorItems[_circleListIndex].InsertCard(
                        ((ChampionCardSlotView) _dragItem).ChampionData.GameChampion);
                    Items[_currentListIndex].SetInDeck(true);
                    DeactivateDragItem();
                }));
            }
        }

        internal void OnCancelSelectChampion()
        {
            ReturnDragCard();
        }

        /// <summary>
        /// Runs the base setup first and then overrides its detach deviation with 240.
        /// </summary>
        protected override void InitItemData(ChampionCardSlotView item)
        {
            base.InitItemData(item);
            item.AcceptableDetachDirectionDeviation = 240f;
        }

        /// <summary>
        /// Puts a fresh copy of the card at the same parent, local position and index before the
        /// base drag handling runs. The dragged card can then be animated away or destroyed while
        /// the list still shows the champion.
        /// </summary>
        protected override void OnBeginDragHandler(BaseScrollViewItem item)
        {
            ChampionCardSlotView newChampionView = Instantiate(_prefab);

            ChampionCardSlotView itemView = (ChampionCardSlotView) item;
            newChampionView.Init(itemView.ChampionData);
            newChampionView.Transform.parent = item.Transform.parent;
            newChampionView.Transform.localPosition = item.Transform.localPosition;
            newChampionView.CurrentIndex = item.CurrentIndex;
            AddItemNew(newChampionView, item.CurrentIndex);

            base.OnBeginDragHandler(item);
        }

        /// <summary>
        /// No drop area, or a locked slot, sends the card back. Otherwise the action depends on the
        /// slot. An empty slot flies the card in and dispatches an add. An occupied slot with a
        /// free swap flies the card into the slot and dispatches a change marked free. An occupied
        /// slot without a free swap parks the card at the centre and dispatches a change marked
        /// paid, which leads to the confirmation question. The signal always fires after the tween
        /// ends.
        /// </summary>
        protected override void OnEndDragHandler(BaseScrollViewItem item, DropArea dropArea)
        {
            if (dropArea == null)
            {
                ReturnDragCard();
                return;
            }

            for (int i = 0; i < _championSelector.Items.Count; i++)
            {
                if (_championSelector.ChampionSelectorItems[i].DropArea != dropArea)
                    continue;

                if (_championSelector.ChampionSelectorItems[i].CurrentItemData.IsLocked)
                {
                    ReturnDragCard();
                    continue;
                }

                _circleListIndex = i;
                _currentListIndex = item.CurrentIndex;
                // Detaches the click handler so the dragged card no longer opens the details popup
                // while a request is pending.
                _dragItem.OnItemClick -= OnItemClickHandler;

                if (_championSelector.ChampionSelectorItems[i].CurrentItemData.IsEmptySlot)
                {
                    Go.to(_dragItem.Transform, _moveCardSpeed, new GoTweenConfig()
                    .position(_championSelector.Items[_circleListIndex].transform.position, false)
                    .scale(_topCardScale, false)
                    .setEaseType(_moveCardType)
                    .onComplete((AbstractGoTween e) =>
                    {
                        AddChampionSignal.Dispatch(Items[_currentListIndex].ChampionData.GameChampion.BaseId);
                    }));
                }
                else if (_championSelector.ChampionSelectorItems[i].CurrentItemData.Champion != null)
                {
                    bool isFreeSwap = ((ChampionCardSlotView) _dragItem).ChampionData.GameChampion.UserChampion.IsFreeSwap();
                    if (isFreeSwap)
                    {
                        Go.to(_dragItem.Transform, _moveCardSpeed, new GoTweenConfig()
                        .position(_championSelector.Items[_circleListIndex].transform.position, false)
                        .scale(_topCardScale, false)
                        .setEaseType(_moveCardType)
                        .onComplete((AbstractGoTween e) =>
                        {
                            ChangeChampionSignal.Dispatch(Items[_currentListIndex].ChampionData.GameChampion.BaseId,
                                _championSelector.ChampionSelectorItems[_circleListIndex].CurrentItemData.Champion
                                .BaseId, true);
                        }));
                    }
                    else
                    {
                        Go.to(_dragItem.Transform, _moveCardSpeed, new GoTweenConfig()
                        .position(_centerPosition.position, false)
                        .scale(_centerCardScale, false)
                        .setEaseType(_moveCardType)
                        .onComplete((AbstractGoTween e) =>
                        {
                            ChangeChampionSignal.Dispatch(Items[_currentListIndex].ChampionData.GameChampion.BaseId,
                                _championSelector.ChampionSelectorItems[_circleListIndex].CurrentItemData.Champion
                                .BaseId, false);
                        }));
                    }
                }
                else
                {
                    ReturnDragCard();
                }
            }
        }

        /// <summary>
        /// Clearing the new badge on click means that opening a card's details counts as having
        /// seen it. Only locked champions get a lookup of where to find them in campaign progress;
        /// for owned ones it is null.
        /// </summary>
        protected override void OnItemClickHandler(BaseScrollViewItem scrollItem)
        {
            ChampionCardSlotView championCardSlotView = scrollItem as ChampionCardSlotView;
            if (championCardSlotView == null)
                return;

            championCardSlotView.SetNew(false);
            ChampionData champion = championCardSlotView.ChampionData;
            ViewManager.SetView(ViewType.ChampionCardDetailsPopup, new ChampionCardDetailsVO()
            {
                CardChampion = champion.GameChampion,
                FindChampionIns = champion.Locked
                    ? App.UserInfo.CampaignProgress.GetFindElementIns<Motor.Model.Champion>(champion.GameChampion.BaseId)
                    : null
            });
        }

        /// <summary>
        /// Left empty, so hovering over a slot triggers no extra reaction here.
        /// </summary>
        protected override void OnEnterDropArea(BaseScrollViewItem baseScrollViewItem, DropArea dropArea)
        {
        }

        protected override void OnExitDropArea(BaseScrollViewItem baseScrollViewItem, DropArea dropArea)
        {
        }

        /// <summary>
        /// Tweens the dragged card back to its start position at normal scale and destroys it when
        /// it arrives. The copy made in OnBeginDragHandler stays in the list in its place.
        /// </summary>
        private void ReturnDragCard()
        {
            Go.to(_dragItem.Transform, _moveCardSpeed, new GoTweenConfig()
            .localPosition(_dragItemInitPos, false)
            .scale(Vector3.one, false)
            .setEaseType(_moveCardType)
            .onComplete((AbstractGoTween e) =>
            {
                Destroy(_dragItem.gameObject);
            }));
        }

        /// <summary>
        /// Unsubscribes the card's click and drag handlers before destroying it, so no handler
        /// still points at the destroyed card.
        /// </summary>
        private void DeactivateDragItem()
        {
            _dragItem.OnItemClick -= OnItemClickHandler;
            _dragItem.BeginDrag -= OnBeginDragHandler;
            _dragItem.OnEndDrag -= OnEndDragHandler;

            Destroy(_dragItem.gameObject);
        }
    }
}
