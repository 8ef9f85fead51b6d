/*
 * Shows one personal special offer: a priced buy button, title and description texts, resource
 * items, cards and a promo graphic. Initialize looks up the offer's PackageId in
 * App.Settings.Payments to get a PersonalPack, then finds its segment by SegmentId. From that
 * segment it fills the price, layout, texts and item views. OnInitComplete then loads the graphic
 * asynchronously before it finishes. Clicking buy raises BuyPersonalPackSignal, which the mediator
 * turns into a purchase. The item views are preplaced objects that ResetState hides on every
 * Initialize and OnDisable, and the map screen is deactivated while the popup is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SmartLocalization;
using SmartLocalization.Editor;
using JetBrains.Annotations;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using Scripts.Factory;
using Minonix.Client.Core;
using LogType = Minonix.Core.Logger.LogType;
using Minonix.Client.Core.Store;
using Minonix.Client.Core.Store.Products;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.SmartLocalizationHelpers;
using Minonix.Utils.Logger;
using Minonix.Client.Common;
using Motor.Model;
using Motor.Protocol.Messages;

namespace Minonix.Client.Gui.Views.Popup.SpecialOfferPopup
{
    /// <summary>
    /// Carries the offer to show. With IsDebug set, the view ignores Offer and shows placeholder
    /// content whose buy button only closes the popup.
    /// </summary>
    internal class SpecialOfferPopupVo : IValueObject
    {
        public readonly ActiveOffer Offer;

        public SpecialOfferPopupVo(ActiveOffer offer)
        {
            Offer = offer;
        }

        public string Name { get; set; }
        public bool IsDebug { get; set; }
    }

    public class SpecialOfferPopupView : BasePopup
    {
        /// <summary>
        /// At most this many resource items and this many cards are shown. Resource items also need
        /// a slot in _resourceItemsPositions.
        /// </summary>
        private const int ResourceItemsMaxCount = 3;
        private const int CardItemsMaxCount = 3;

        /// <summary>
        /// Orders resource items as gems, coins, dust, energy, and any other type weighs 0 and
        /// sorts first. It is used with OrderBy, which is stable, so items of equal weight keep
        /// their segment order.
        /// </summary>
        private class ResourceGameItemComparer : IComparer<ResourceGameItem>
        {
            #region IComparer<ResourceGameItem>

            public int Compare(ResourceGameItem x, ResourceGameItem y)
            {
                var xWeight = GetResourceGameItemWeight(x);
                var yWeight = GetResourceGameItemWeight(y);
                // Weights run from 0 to 4, so the difference cannot overflow and its sign gives
                // the order.
                return xWeight - yWeight;
            }

            #endregion IComparer<ResourceGameItem>

            private int GetResourceGameItemWeight(ResourceGameItem item)
            {
                if (item is GemsGameItem)
                {
                    return 1;
                }
                if (item is CoinsGameItem)
                {
                    return 2;
                }
                if (item is DustGameItem)
                {
                    return 3;
                }
                if (item is EnergyGameItem)
                {
                    return 4;
                }
                return 0;
            }
        }

        [Space]
        [UsedImplicitly]
        [SerializeField]
        private SpeechBubble _speechBubble;

        [UsedImplicitly]
        [SerializeField]
        private Transform _graphicsContainer;

        [Space]
        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _buyButton;

        [UsedImplicitly]
        [SerializeField]
        private Text _buyButtonOldPriceText;

        [UsedImplicitly]
        [SerializeField]
        private Text _buyButtonNewPriceText;

        [UsedImplicitly]
        [SerializeField]
        private Transform _buyButtonTopPosition;

        [UsedImplicitly]
        [SerializeField]
        private Transform _buyButtonBottomPosition;

        [Space]
        [UsedImplicitly]
        [SerializeField]
        private Canvas _descriptionCanvas;

        [UsedImplicitly]
        [SerializeField]
        private LocalizedText _descriptionText;

        [UsedImplicitly]
        [SerializeField]
        private Transform _descriptionCanvasTopPosition;

        [UsedImplicitly]
        [SerializeField]
        private Transform _descriptionCanvasBottomPosition;

        [UsedImplicitly]
        [SerializeField]
        private CardsLayout _cardsLayout;

        /// <summary>
        /// Slot i holds the i-th resource item after the sort and the coins swap in Initialize.
        /// </summary>
        [Space]
        [UsedImplicitly]
        [SerializeField]
        [Tooltip("in order of use")]
        private Transform[] _resourceItemsPositions;

        /// <summary>
        /// The Single variants are used only when the whole offer holds exactly one item. Energy
        /// has no single variant.
        /// </summary>
        [Header("Resource Items")]
        [UsedImplicitly]
        [SerializeField]
        private ResourceGameItemView _gemsItemSingle;

        [UsedImplicitly]
        [SerializeField]
        private ResourceGameItemView _coinsItemSingle;

        [UsedImplicitly]
        [SerializeField]
        private ResourceGameItemView _dustItemSingle;

        [UsedImplicitly]
        [SerializeField]
        private ResourceGameItemView _gemsItem;

        [UsedImplicitly]
        [SerializeField]
        private ResourceGameItemView _coinsItem;

        [UsedImplicitly]
        [SerializeField]
        private ResourceGameItemView _dustItem;

        [UsedImplicitly]
        [SerializeField]
        private ResourceGameItemView _energyItem;

        private ActiveOffer _offer;
        private PersonalPack _personalPack;

        //  Graphics
        private GameObject _graphics;
        /// <summary>
        /// Created in the constructor and disposed in OnDestroy. It loads GraphicsAssetName under
        /// the pack's AlternativeAsset.
        /// </summary>
        private readonly PromoContentFactory _promoContentFactory;
        private const string GraphicsAssetName = "Graphics.prefab";

        /// <summary>
        /// Dispatched at the end of a successful non-debug Initialize, with the resolved offer and
        /// pack.
        /// </summary>
        internal Signal<ActiveOffer, PersonalPack> InitializedSignal =
            new Signal<ActiveOffer, PersonalPack>();

        /// <summary>
        /// Raised by the buy button outside debug mode, and SpecialOfferPopupMediator buys the pack
        /// in response.
        /// </summary>
        internal Signal<ActiveOffer, PersonalPack> BuyPersonalPackSignal =
            new Signal<ActiveOffer, PersonalPack>();

        [UsedImplicitly]
        [Inject]
        public IPurchaseController PurchaseController { get; private set; }

        [Inject]
        public ISettings Settings { get; set; }

        [Inject]
        public IApp App { get; set; }

        [Inject]
        public IHeroesAssetManager AssetManager { get; set; }

        [Inject]
        public INavigationService NavigationService { get; set; }

        public SpecialOfferPopupView()
        {
            _promoContentFactory = new PromoContentFactory();
        }

        public override void Initialize()
        {
            // Hides all item views and clears cards left from a previous showing before anything
            // else runs, so any early return below leaves an empty popup.
            ResetState();

            var vo = ValueObject as SpecialOfferPopupVo;
            if (vo == null)
            {
                LogService.Error(this, LogType.Data, "Invalid ValueObject");
                return;
            }

            // Debug popups skip all offer lookups. The placeholder pack only supplies
            // AlternativeAsset, so OnInitComplete has a graphic to load.
            if (ValueObject.IsDebug)
            {
                _personalPack = new PersonalPack() {AlternativeAsset = "christmas"};
                base.Initialize();
                return;
            }

            _offer = vo.Offer;
            var packageId = _offer.PackageId;
            MarketPack offerPackage;
            // Each failed lookup below logs and returns without calling base.Initialize or
            // dispatching InitializedSignal.
            if (!App.Settings.Payments.TryGetValue(packageId, out offerPackage))
            {
                LogService.Error(this, LogType.Data, "Package with id '{0}' not found", packageId);
                return;
            }

            _personalPack = offerPackage as PersonalPack;
            if (_personalPack == null)
            {
                LogService.Error(this, LogType.Data, "Personal pack required");
                return;
            }

            PersonalSegment segment = _personalPack.Segments.Find(s => s.Id == _offer.SegmentId);
            if (segment == null)
            {
                LogService.Error(this, LogType.Data, "Segment with id {0} not found", _offer.SegmentId);
                return;
            }

            InitializePrice(segment);

            // Take runs before the sort, so the first three resource items in segment order are
            // kept and then ordered by weight. For example, Dust, Gems, Coins becomes Gems, Coins,
            // Dust.
            var resourceGameItems = segment.Items.OfType<ResourceGameItem>().Take(ResourceItemsMaxCount)
                .OrderBy(item => item, new ResourceGameItemComparer())
                .ToArray();
            // With three items, coins in the middle slot is moved to the last slot, so Gems,
            // Coins, Dust becomes Gems, Dust, Coins. With fewer items nothing is swapped.
            if (resourceGameItems.Length >= ResourceItemsMaxCount)
            {
                var coinsItemIndex = Array.FindIndex(resourceGameItems, item => item is CoinsGameItem);
                if (coinsItemIndex == 1)
                {
                    var tmp = resourceGameItems[2];
                    resourceGameItems[2] = resourceGameItems[1];
                    resourceGameItems[1] = tmp;
                }
            }

            CardGameItem[] cardGameItems;
            // Without a randomized unit or spell, the first three cards of the segment are shown
            // in segment order.
            if (_offer.RandomizedUnit == null && _offer.RandomizedSpell == null)
            {
                cardGameItems = segment.Items.OfType<CardGameItem>().Take(CardItemsMaxCount)
                    .ToArray();
            }
            else
            {
                // A randomized unit takes precedence over a randomized spell. It leads the list,
                // followed by the segment's artifacts. Union drops duplicates, and the segment's
                // non-artifact cards are not shown in this case.
                CardGameItem addCardGameItem = (CardGameItem)_offer.RandomizedUnit ?? _offer.RandomizedSpell;
                cardGameItems = Enumerable.Repeat(addCardGameItem, 1)
                    .Union(segment.Items.OfType<ArtifactGameItem>().Cast<CardGameItem>())
                    .Take(CardItemsMaxCount).ToArray();
            }


            // The bottom positions for the button and description are chosen only when both
            // resource items and cards are present.
            ConfigureLayout(resourceGameItems.Length > 0, cardGameItems.Length > 0);

            InitializeOfferTexts(packageId);

            for (var index = 0; index < resourceGameItems.Length; index++)
            {
                var resourceGameItem = resourceGameItems[index];
                // single is true only when the whole offer has exactly one item. For example, one
                // gems item and no cards selects _gemsItemSingle.
                AddItemView(resourceGameItem, index, resourceGameItems.Length + cardGameItems.Length == 1);
            }

            _cardsLayout.Init(cardGameItems, resourceGameItems.Length == 0);

            InitializedSignal.Dispatch(_offer, _personalPack);

            base.Initialize();
        }

        public override void OnInitComplete()
        {
            // Drops the graphic from a previous showing before loading a new one.
            if (_graphics != null)
            {
                Destroy(_graphics.gameObject);
                _graphics = null;
            }

            // base.OnInitComplete runs only inside the load callback, so initialisation completes
            // only after the load returns, with or without a prefab.
            _promoContentFactory.GetAssetAsynk<GameObject>(_personalPack.AlternativeAsset, GraphicsAssetName,
                delegate(GameObject graphicsPrefab)
                {
                    if (graphicsPrefab != null)
                    {
                        _graphics = Instantiate(graphicsPrefab);
                        _graphics.transform.SetParent(_graphicsContainer, false);
                        // Parented without keeping its world position, then centred in the
                        // container.
                        _graphics.transform.localPosition = Vector3.zero;
                    }
                    base.OnInitComplete();
                });
        }

        public override void AppearComplete()
        {
            base.AppearComplete();

            // The map screen is deactivated once the popup has fully appeared, and Hide
            // reactivates it.
            var mapScreenView = NavigationService.GetScreen<MapScreenView>();
            if (mapScreenView != null)
            {
                mapScreenView.gameObject.SetActive(false);
            }
        }

        public override void Hide()
        {
            base.Hide();

            var mapScreenView = NavigationService.GetScreen<MapScreenView>();
            if (mapScreenView != null)
            {
                mapScreenView.gameObject.SetActive(true);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Subscribed here and removed in OnDisable, so each enable registers the handler once.
            _buyButton.OnClick += BuyButtonClickHandler;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _buyButton.OnClick -= BuyButtonClickHandler;

            // Disabling also hides the item views, so a reused popup starts empty.
            ResetState();
        }

        protected override void OnDestroy()
        {
            _promoContentFactory.Dispose();
            base.OnDestroy();
        }

        private void BuyButtonClickHandler()
        {
            // In debug mode no purchase is made and the popup just closes.
            if (ValueObject.IsDebug)
            {
                Close();

                return;
            }
            BuyPersonalPackSignal.Dispatch(_offer, _personalPack);
        }

        private void InitializeOfferTexts(int packId)
        {
            // Text keys are built from the pack id as marketpack_<id>_name, _smalldesc and _desc.
            // For id 7 the title key is marketpack_7_name.
            var packIdStr = "marketpack_" + packId;
            var title = LanguageManager.Instance.GetTextValueOrKeyname(packIdStr + "_name");
            var description = LanguageManager.Instance.GetTextValueOrKeyname(packIdStr + "_smalldesc");
            var speech = new StringBuilder();

            // The size and colour defaults are added only when the localized title does not set
            // its own. Closing tags are appended in reverse order so the tags nest, giving
            // <size=72><color=#8A3105>title</color></size>, then a line break, then the short
            // description.
            var haveSizeTag = title.IndexOf("<size=", StringComparison.OrdinalIgnoreCase) >= 0;
            var haveColorTag = title.IndexOf("<color=", StringComparison.OrdinalIgnoreCase) >= 0;

            if (!haveSizeTag)
            {
                speech.Append("<size=72>");
            }
            if (!haveColorTag)
            {
                speech.Append("<color=#8A3105>");
            }
            speech.Append(title);
            if (!haveColorTag)
            {
                speech.Append("</color>");
            }
            if (!haveSizeTag)
            {
                speech.Append("</size>");
            }
            speech.AppendLine();
            speech.Append(description);

            _speechBubble.Speech = speech.ToString();
            // The long description goes to the separate description text and is looked up by key.
            _descriptionText.UpdateValue(packIdStr + "_desc");
        }

        private void InitializePrice(PersonalSegment segment)
        {
            var dollarsPrice = segment.Price as DollarsPrice;
            if (dollarsPrice != null)
            {
                try
                {
                    // Prices come from the store product when it can be read. Any exception here
                    // falls back to the segment's own amount in USD.
                    IProduct product = PurchaseController.GetProduct(dollarsPrice.ProductId);
                    var localizedPrice = product.Metadata.LocalizedPrice;
                    var currencyCode = product.Metadata.IsoCurrencyCode;

                    // The old price is the localized price raised by OldPriceFactor percent and
                    // rounded to two places. For example, 4.99 with factor 100 gives 9.98.
                    var oldPrice = (float) Math.Round(localizedPrice * (100f + segment.OldPriceFactor) / 100f, 2);

                    _buyButtonNewPriceText.text = string.Format("{0} {1}", localizedPrice, currencyCode);
                    _buyButtonOldPriceText.text = string.Format("{0:F2} {1}", oldPrice, currencyCode);
                }
                catch (Exception)
                {
                    // The fallback treats Amount as hundredths of a dollar. For example, 499 with
                    // factor 100 shows 4.99 USD and an old price of 499 * 200 / 10000 = 9.98 USD.
                    var price = dollarsPrice.Amount;
                    _buyButtonNewPriceText.text = string.Format("{0} USD", (float) Math.Round(price / 100.0, 2));
                    _buyButtonOldPriceText.text =
                        string.Format("{0} USD", (float) Math.Round(price * (100 + segment.OldPriceFactor) / 10000.0, 2));
                }
            }
            else
            {
                // A segment priced other than in dollars leaves both price texts as they were.
                LogService.Error(this, LogType.Data, "unsupported price type: {0}", segment.GetType());
            }
        }

        private void ResetState()
        {
            _gemsItemSingle.gameObject.SetActive(false);
            _coinsItemSingle.gameObject.SetActive(false);
            _dustItemSingle.gameObject.SetActive(false);
            _gemsItem.gameObject.SetActive(false);
            _coinsItem.gameObject.SetActive(false);
            _dustItem.gameObject.SetActive(false);
            _energyItem.gameObject.SetActive(false);
            if (_cardsLayout != null)
            {
                _cardsLayout.Clear();
            }
        }

        private void ConfigureLayout(bool containsResourceItems, bool containsCardItems)
        {
            _buyButton.transform.localPosition = containsResourceItems && containsCardItems
                ? _buyButtonBottomPosition.localPosition
                : _buyButtonTopPosition.localPosition;

            _descriptionCanvas.transform.localPosition = containsResourceItems && containsCardItems
                ? _descriptionCanvasBottomPosition.localPosition
                : _descriptionCanvasTopPosition.localPosition;
        }

        private void AddItemView(ResourceGameItem item, int index, bool single)
        {
            // An item past the configured slots, or one whose slot is empty, is logged and not
            // shown.
            if (index >= _resourceItemsPositions.Length)
            {
                LogService.Error(this, LogType.Ui, "Undefined ResourceGameItem view position for index = {0}", index);
                return;
            }

            var position = _resourceItemsPositions[index];
            if (position == null)
            {
                LogService.Error(this, LogType.Ui, "Undefined ResourceGameItem view position for index = {0}", index);
                return;
            }

            // Views are shared per type, so each resource type can appear only once. A second item
            // of the same type would re-init and move the same view.
            var itemView = GetItemView(item, single);
            itemView.gameObject.SetActive(true);
            itemView.Init(item);

            itemView.transform.localPosition = position.localPosition;
        }

        private ResourceGameItemView GetItemView(ResourceGameItem item, bool single)
        {
            if (item is GemsGameItem)
            {
                return single ? _gemsItemSingle : _gemsItem;
            }
            if (item is CoinsGameItem)
            {
                return single ? _coinsItemSingle : _coinsItem;
            }
            if (item is DustGameItem)
            {
                return single ? _dustItemSingle : _dustItem;
            }
            if (item is EnergyGameItem)
            {
                // Energy always uses its one view, even when single is true.
                return _energyItem;
            }

            // Unsupported types throw rather than return null. The comparer's weight of 0 for such
            // types does not prevent this.
            throw new ArgumentException(string.Format("Unsupported ResourceGameItem subclass: '{0}'",
                item.GetType().FullName));
        }
    }
}
