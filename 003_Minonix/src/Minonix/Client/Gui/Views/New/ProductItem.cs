/*
 * Fills one store list entry for a pack in a given payment currency. Init reads the pack amount
 * and picks an icon tier and a color tier from fixed thresholds, then shows only the chosen icon.
 * It sets an optional tag label tinted by the color tier and shows the amount and any discount.
 * The price is written either as a store price with a currency code (gems) or as a plain number
 * beside the gems cost label (coins, dust). Clicks on the entry itself do nothing; only the buy
 * button, subscribed in Awake and released in OnDestroy, forwards to the base click handling.
 */
using System;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Client.Store;
using Motor.Model;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.New
{
    public class ProductItem : BaseScrollViewItem
    {
        /// <summary>
        /// Set first thing in Init, so it holds the pack even if Init later throws for an unknown
        /// payment type.
        /// </summary>
        public CommonPack Product { get; private set; }

        [SerializeField]
        private ProductItemSettings _productItemSettings;

        public void Init(CommonPack item, MarketItemType paymentItemType)
        {
            Product = item;

            tk2dBaseSprite itemIconSprite = null;
            // Tier 0, 1 or 2; the label code below gives tier 2 the red label and lower tiers the
            // blue one.
            var color = 0;

            // The shown amount; the same call with the flags (false, true) further down yields the
            // discount.
            var amount = item.GetAmount(paymentItemType, true, false);

            switch(paymentItemType)
            {
                // Coins: below 4000 is tier 0, 4000 to 19999 is tier 1, and 20000 or more is tier
                // 2. For example, 5000 coins picks the second icon and tier 1.
                case MarketItemType.Coins:
                    if(amount < 4000)
                    {
                        itemIconSprite = _productItemSettings.CoinsIconSprite_1;
                        color = 0;
                    }
                    else if(amount < 20000)
                    {
                        itemIconSprite = _productItemSettings.CoinsIconSprite_2;
                        color = 1;
                    }
                    else
                    {
                        itemIconSprite = _productItemSettings.CoinsIconSprite_3;
                        color = 2;
                    }
                    break;
                // Gems: 10 or less is tier 0, 11 to 499 is tier 1, and 500 or more is tier 2. The
                // lowest bound here is inclusive, unlike the coins bounds.
                case MarketItemType.Gems:
                    if(amount <= 10)
                    {
                        itemIconSprite = _productItemSettings.GemsIconSprite_1;
                        color = 0;
                    }
                    else if(amount < 500)
                    {
                        itemIconSprite = _productItemSettings.GemsIconSprite_2;
                        color = 1;
                    }
                    else
                    {
                        itemIconSprite = _productItemSettings.GemsIconSprite_3;
                        color = 2;
                    }
                    break;
                // Dust always uses the one dust icon. Only 11 to 499 gives tier 1; any other
                // amount, including 10 or less, gives tier 2, so 5 dust gets the red label.
                case MarketItemType.Dust:
                    if(amount > 10 && amount < 500)
                    {
                        color = 1;
                    }
                    else
                    {
                        color = 2;
                    }
                    itemIconSprite = _productItemSettings.DustIconSprite;
                    break;
                default:
                    // Any other payment type aborts Init here, before any widget is changed.
                    throw new ArgumentOutOfRangeException();
            }

            // Each icon is compared by reference with the chosen one, so exactly one stays active
            // and every other icon is hidden, whatever an earlier Init had shown.
            _productItemSettings.CoinsIconSprite_1.gameObject.SetActive(_productItemSettings.CoinsIconSprite_1 == itemIconSprite);
            _productItemSettings.CoinsIconSprite_2.gameObject.SetActive(_productItemSettings.CoinsIconSprite_2 == itemIconSprite);
            _productItemSettings.CoinsIconSprite_3.gameObject.SetActive(_productItemSettings.CoinsIconSprite_3 == itemIconSprite);

            _productItemSettings.GemsIconSprite_1.gameObject.SetActive(_productItemSettings.GemsIconSprite_1 == itemIconSprite);
            _productItemSettings.GemsIconSprite_2.gameObject.SetActive(_productItemSettings.GemsIconSprite_2 == itemIconSprite);
            _productItemSettings.GemsIconSprite_3.gameObject.SetActive(_productItemSettings.GemsIconSprite_3 == itemIconSprite);

            _productItemSettings.DustIconSprite.gameObject.SetActive(_productItemSettings.DustIconSprite == itemIconSprite);

            string labelText = null;
            // The label text is the pack tag's text in lower case; a null tag leaves it null.
            var productTags = item?.Tag;

            if(productTags != null)
                labelText = item.Tag.ToString().ToLower();

            // Null, empty or "undefined" (any letter case) hides both label backgrounds and the
            // text.
            if(string.IsNullOrEmpty(labelText) || string.Compare(labelText, "undefined", StringComparison.OrdinalIgnoreCase) == 0)
            {
                _productItemSettings.RedLabelSprite.gameObject.SetActive(false);
                _productItemSettings.BlueLabelSprite.gameObject.SetActive(false);
                _productItemSettings.LabelText.gameObject.SetActive(false);
            }
            else
            {
                _productItemSettings.LabelText.gameObject.SetActive(true);

                // Tier 2 gets the red background and red outline color; tiers 0 and 1 get the blue
                // ones.
                if(color >= 2)
                {
                    _productItemSettings.RedLabelSprite.gameObject.SetActive(true);
                    _productItemSettings.BlueLabelSprite.gameObject.SetActive(false);
                    _productItemSettings.LabelTextOutline.effectColor = _productItemSettings.RedLabelColor;
                }
                else if(color < 2)
                {
                    _productItemSettings.RedLabelSprite.gameObject.SetActive(false);
                    _productItemSettings.BlueLabelSprite.gameObject.SetActive(true);
                    _productItemSettings.LabelTextOutline.effectColor = _productItemSettings.BlueLabelColor;
                }

                // The lower-cased tag is shown in upper case, so a tag with text Hot appears as
                // HOT.
                _productItemSettings.LabelText.UpdateValue(labelText.ToUpper());
            }

            // The discount is shown through the localized discount template only when it is
            // positive; otherwise the discount text is hidden.
            var discount = item.GetAmount(paymentItemType, false, true);
            _productItemSettings.AmountText.text = amount.ToString();
            if(discount > 0)
            {
                _productItemSettings.DiscountAmountText.gameObject.SetActive(true);
                _productItemSettings.DiscountAmountText.UpdateValue(LocalizedTextKey.ShopDiscountAmount, discount);
            }
            else
            {
                _productItemSettings.DiscountAmountText.gameObject.SetActive(false);
            }

            // Gems packs show the currency price text, while coins and dust packs show the gems
            // cost label and text instead.
            _productItemSettings.CurrencyCostText.gameObject.SetActive(paymentItemType == MarketItemType.Gems);

            _productItemSettings.GemsCostLabel.gameObject.SetActive(paymentItemType == MarketItemType.Coins || paymentItemType == MarketItemType.Dust);
            _productItemSettings.GemsCostText.gameObject.SetActive(paymentItemType == MarketItemType.Coins || paymentItemType == MarketItemType.Dust);

            // Raw price amount, used as the coins and dust cost and as the gems fallback text.
            var priceAmount = item?.Price.Amount ?? 0;
            switch(paymentItemType)
            {
                case MarketItemType.Coins:
                    _productItemSettings.GemsCostText.text = priceAmount.ToString();
                    break;
                case MarketItemType.Gems:
                    // For gems, the price comes from the purchase controller's product metadata as
                    // localized price plus ISO currency code. Any exception while resolving the
                    // controller or product falls back to the raw amount divided by 100 behind a
                    // dollar sign, so 499 becomes $4.99.
                    try
                    {
                        var purchaseController = GuiBootstrap.Instance.GuiContext.injectionBinder.GetInstance<global::Minonix.Client.Core.Store.IPurchaseController>();
                        var product = purchaseController.GetProduct(item.GetProductId());
                        _productItemSettings.CurrencyCostText.text = $"{product.Metadata.LocalizedPrice} {product.Metadata.IsoCurrencyCode}";
                    }
                    catch(Exception)
                    {
                        _productItemSettings.CurrencyCostText.text = $"${priceAmount / 100.0}";
                    }
                    break;
                case MarketItemType.Dust:
                    _productItemSettings.GemsCostText.text = priceAmount.ToString();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Toggles only the button component's enabled flag; the click listener stays subscribed.
        /// </summary>
        public void EnableBuyButton(bool active)
        {
            _productItemSettings.BuyButton.enabled = active;
        }

        protected override void Awake()
        {
            base.Awake();

            // Subscribed once per instance here and removed in OnDestroy, so a buy click reaches
            // base.OnClick once.
            _productItemSettings.BuyButton.OnClick += BuyButtonClickHandler;
        }

        private void OnDestroy()
        {
            _productItemSettings.BuyButton.OnClick -= BuyButtonClickHandler;
        }

        /// <summary>
        /// Empty so that clicks on the entry itself have no effect; the base behaviour runs only
        /// through BuyButtonClickHandler.
        /// </summary>
        protected override void OnClick()
        {
            
        }

        private void BuyButtonClickHandler()
        {
            // Calls the base implementation directly, skipping the empty override above.
            base.OnClick();
        }

        [Serializable]
        private struct ProductItemSettings
        {
            [Header("Item Icons")]
            public tk2dBaseSprite   DustIconSprite;
            [Space(5)]
            public tk2dBaseSprite   CoinsIconSprite_1;
            public tk2dBaseSprite   CoinsIconSprite_2;
            public tk2dBaseSprite   CoinsIconSprite_3;
            [Space(5)]
            public tk2dBaseSprite   GemsIconSprite_1;
            public tk2dBaseSprite   GemsIconSprite_2;
            public tk2dBaseSprite   GemsIconSprite_3;

            [Header("Label")]
            public Color            RedLabelColor;
            public Color            BlueLabelColor;
            public LocalizedText    LabelText;
            public Outline          LabelTextOutline;
            public tk2dBaseSprite   RedLabelSprite;
            public tk2dBaseSprite   BlueLabelSprite;

            [Header("Amount")]
            public Text             AmountText;
            public LocalizedText    DiscountAmountText;

            [Header("Buy Button")]
            public tk2dUIItem       BuyButton;
            [Space(5)]
            public Text             CurrencyCostText;
            [Space(5)]
            public GameObject      CoinsCostLabel;
            public Text             CoinsCostText;
            [Space(5)]
            public GameObject      GemsCostLabel;
            public Text             GemsCostText;
        }
    }
}
