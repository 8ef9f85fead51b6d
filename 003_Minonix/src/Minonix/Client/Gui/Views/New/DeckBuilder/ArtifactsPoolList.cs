/*
 * Shows artifacts page by page in a pool of reusable card views, with filtering and sorting done
 * by the base class through the strategies registered here. Fill filters, sorts, sets the page
 * count on the switcher bar and shows page 0. Clicking a card opens a details popup, and its hide
 * and close events re-attach the card's click handler and refresh its count.
 */
namespace Minonix.Client.Gui.Views.New.DeckBuilder
{
    using System.Collections.Generic;
    using JetBrains.Annotations;
    using UnityEngine;
    using strange.extensions.injector.api;
    using Minonix.Client.Core;
    using Minonix.Client.Common.Models;
    using Minonix.Client.Gui.Services;
    using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
    using Minonix.Client.Gui.Widgets.tk2d.PoolList;
    using Minonix.Client.Gui.Views.New.DeckBuilder.Filters;
    using Minonix.Client.Gui.Views.New.DeckBuilder.Sorting;
    using Minonix.Client.Gui.Views.Popup;
    using Minonix.Client.Gui.Views.Popup.PopupVO;
    using Minonix.Client.Gui.Views.New.DeckBuilder.Filters.Strategies;
    using Minonix.Client.Gui.Views.New.DeckBuilder.Sorting.Artifacts;
    using Motor.Model;

    public class ArtifactsPoolList : FiltredPoolList<ArtifactCardView, GameArtifact>
    {
        [SerializeField, UsedImplicitly]
        private ArtifactCardView _prefab;

        [Inject, UsedImplicitly]
        public IViewManager ViewManager { get; private set; }

        [Inject, UsedImplicitly]
        public IApp App { get; private set; }

        /// <summary>
        /// The popup, index and card of the last clicked item, read by the popup event handlers.
        /// </summary>
        private ArtifactCardDetailsPopup _artifactCardDetailsPopup;
        private int _currentIndex;
        private ArtifactCardView _curArtifact;
        override protected GameObject Prefab { get { return _prefab.gameObject; } }

        internal override void Init(List<GameArtifact> dataList)
        {
            base.Init(dataList);

            // Resetting _filled marks the new data as not yet shown, and the fill runs here only
            // when the object is active.
            _inited = true;
            _filled = false;

            if (gameObject.activeInHierarchy)
            {
                Fill();
            }
        }

        /// <summary>
        /// Pre Init list with data
        /// </summary>
        /// <param name="pageNumber"></param>
        internal override void InitList(int pageNumber)
        {
            // Filtered data is used when present, and page slots past its end are hidden. For
            // example, with CountOnPage 6 and pageNumber 2, data indices 12 to 17 go to Items 0 to
            // 5; with 14 entries, Items 2 to 5 are deactivated.
            var dataArray = _itemsFilteredData ?? _itemsData;
            var firstItemIndex = pageNumber * CountOnPage;
            var lastItemIndex = firstItemIndex + CountOnPage;
            int itemPosision = 0;
            for (int i = firstItemIndex; i < lastItemIndex; i++)
            {
                // Items must hold at least CountOnPage views, since each page reuses slots from
                // index 0.
                var viewItem = Items[itemPosision];
                if (i < dataArray.Count)
                {
                    viewItem.gameObject.SetActive(true);
                    viewItem.Init(dataArray[i], true);
                    InitItemData(viewItem);
                }
                else
                {
                    viewItem.gameObject.SetActive(false);
                }

                itemPosision++;
            }
        }

        internal override void ReturnCard(ArtifactCardView item, bool animate = false)
        {

        }

        protected override void Fill()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            // Filter and Sorting run first because the page count below reads _itemsFilteredData
            // when it is set.
            Filter();

            Sorting();

            if (_itemsData != null)
            {
                // itemCount is a float so the division is not truncated: 13 items over 6 per page
                // gives about 2.17, which rounds up to 3 pages.
                float itemCount = _itemsData.Count;
                if (_itemsFilteredData != null)
                {
                    itemCount = _itemsFilteredData.Count;
                }

                _contentSwitcherBar.Init(Mathf.CeilToInt(itemCount / CountOnPage), 0);
            }
            InitList(0);

            _filled = true;
        }

        protected override void OnItemClickHandler(BaseScrollViewItem scrollItem)
        {
            base.OnItemClickHandler(scrollItem);

            _curArtifact = (ArtifactCardView)scrollItem;
            _currentIndex = scrollItem.CurrentIndex;
            _artifactCardDetailsPopup = (ArtifactCardDetailsPopup) ViewManager.AddView("ArtifactDeckCardDetailsPopup", new ArtifactDetailsData
            {
                ArtifactCard = _curArtifact.Artifact,
                FindElementIns = App.UserInfo.CampaignProgress.GetFindElementIns<Artifact>(_curArtifact.Artifact.Id)
            });
            // Each handler removes itself when called, so one popup's events reach this list once.
            _artifactCardDetailsPopup.OnHideViewComplete += OnHideViewComplete;
            _artifactCardDetailsPopup.OnCloseView += OnCloseView;
        }

        protected override void InitializeFilters(Dictionary<CardFilterType, ICardFilterStrategy<GameArtifact>> filters)
        {
            // Dictionary.Add throws on a key already present, so each filter type is registered
            // once.
            filters.Add(CardFilterType.All, new AllArtifactFilter());
            filters.Add(CardFilterType.Locked, new LockedArtifactFilter());
        }

        protected override void InitializeComparers(Dictionary<CardFilterType, ICardComparer<GameArtifact>> comparers)
        {
            // Locked artifacts are ordered with the same comparer as the full list.
            comparers.Add(CardFilterType.All, new AllCardComparer());
            comparers.Add(CardFilterType.Locked, new AllCardComparer());
        }

        private void OnHideViewComplete(AbstractView view)
        {
            view.OnHideViewComplete -= OnHideViewComplete;
            // Re-attaches the click handler to the card that opened the popup once the popup has
            // finished hiding.
            Items[_currentIndex].OnItemClick += OnItemClickHandler;
        }

        private void OnCloseView(AbstractView view)
        {
            view.OnCloseView -= OnCloseView;
            // Refreshes the count shown on the card that opened the popup.
            _curArtifact.UpdateCount();
        }
    }
}
