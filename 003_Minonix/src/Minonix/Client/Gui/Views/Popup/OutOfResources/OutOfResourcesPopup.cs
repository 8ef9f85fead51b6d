/*
 * Renders the out-of-resources popup for dust, gems, coins, a single artifact or a set of
 * artifacts, and turns the buy button into a signal for its mediator. Initialize takes the
 * OutOfResourcesVO from ValueObject, and Show picks a layout by its resource type. Dust and
 * artifacts are drawn straight from the data. Gems and coins are requested through
 * SelectProductForBuySignal and drawn when the mediator calls SetProductForBuy back. Each layout
 * switches the item image, artifact card, amount and cost blocks on or off and writes the button
 * price through SelectViewForBtn.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Store;
using JetBrains.Annotations;
using Motor.Model;
using SmartLocalization.Editor;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.OutOfResources
{
    public class OutOfResourcesPopup : BasePopup
    {
        [SerializeField] private tk2dSpriteCollectionData _guiAtlas;

        [SerializeField] private tk2dSpriteCollectionData _popupsAtlas;
        [SerializeField] private tk2dSprite _imageItem;
        [SerializeField] private tk2dUIItem _buyButton;
        [SerializeField] private ArtifactCardView _artifactCard;

        [Header("Texts")]
        [SerializeField] private LocalizedText _title;
        [SerializeField] private LocalizedText _desc;

        [Header("Amount")]
        [SerializeField] private GameObject _amountGameObject;
        [SerializeField] private Text _amountTxt;
        [SerializeField] private Image _amountImage;

        [Header("Cost")]
        [SerializeField] private GameObject _costGameObject;
        [SerializeField] private Text _costTxt;
        [SerializeField] private Image _costImage;

        /// <summary>
        /// Index 0 and index 2 are read by the layouts, so the array needs at least three entries.
        /// </summary>
        [Header("Sprites")]
        [SerializeField] private Sprite[] _sprites;

        [Header("Button")]
        [SerializeField] private Text _buttonAmountTxt;
        [SerializeField] private Image _buttonAmountImage;
        /// <summary>
        /// Only index 1 is read, by SelectViewForBtn, so at least two entries are needed.
        /// </summary>
        [SerializeField] private Sprite[] _buttonSprites;

        private OutOfResourcesVO _data;

        internal OutOfResourcesVO Data { get { return _data; } }

        internal Signal BuyButtonClickSignal = new Signal();
        internal Signal ClosePopupSignal = new Signal();
        internal Signal<MarketItemType, long> SelectProductForBuySignal = new Signal<MarketItemType, long>();

        /// <summary>
        /// Gem total for the artifact set. ShowArtifacts sums it and the mediator's BuyArtifacts
        /// compares it with the balance; other layouts leave it at its last value.
        /// </summary>
        internal int Cost;

        public override void Initialize()
        {
            base.Initialize();

            // A ValueObject that is not an OutOfResourcesVO leaves _data null, and Show then
            // throws when it reads the type.
            _data = ValueObject as OutOfResourcesVO;
            Show();
        }

        #region Logic

        /// <summary>
        /// Chooses the layout by resource type. An unlisted type leaves the popup as it is laid out
        /// in the scene.
        /// </summary>
        public void Show()
        {
            switch (Data.OutOfResourcesType)
            {
                case OutOfResourcesType.Dust:
                    SetDustForBuy((int) _data.Amount, _data.DustCostInGems);
                    break;
                case OutOfResourcesType.Gems:
                    // Gems and coins are not drawn here. The mediator answers this signal by
                    // calling SetProductForBuy with a chosen pack.
                    SelectProductForBuySignal.Dispatch(MarketItemType.Gems, _data.Amount);
                    break;
                case OutOfResourcesType.Coins:
                    SelectProductForBuySignal.Dispatch(MarketItemType.Coins, _data.Amount);
                    break;
                case OutOfResourcesType.Artifact:
                    ShowArtifact();
                    break;
                case OutOfResourcesType.Artifacts:
                    ShowArtifacts();
                    break;
            }
        }

        /// <summary>
        /// Lays out a gem or coin pack. Each call turns on the item image, amount and cost blocks,
        /// hides the artifact card and resets the image scale, and then the switch fills texts and
        /// sprites for the pack's type.
        /// </summary>
        public void SetProductForBuy(MarketItemType paymentItemType, CommonPack marketPack)
        {
            _imageItem.gameObject.SetActive(true);
            _amountGameObject.SetActive(true);
            _costGameObject.gameObject.SetActive(true);
            _artifactCard.gameObject.SetActive(false);
            _imageItem.transform.localScale = Vector3.one;
            var amount = marketPack.GetAmount(paymentItemType, true, true).ToString();
            switch (paymentItemType)
            {
                case MarketItemType.Coins:
                    _title.UpdateValue(LocalizedTextKey.OutOfResourcesCoinsTitle);
                    _desc.UpdateValue(LocalizedTextKey.OutOfResourcesCoinsDesc.ToString(), amount);
                    _imageItem.SetSprite(_popupsAtlas, "coins");
                    _amountImage.sprite = _sprites[0];
                    _costImage.sprite = _sprites[2];
                    break;
                case MarketItemType.Gems:
                    _title.UpdateValue(LocalizedTextKey.OutOfResourcesGemsTitle);
                    _desc.UpdateValue(LocalizedTextKey.OutOfResourcesGemsDesc.ToString(), amount);
                    _imageItem.SetSprite(_popupsAtlas, "gems");
                    _amountImage.sprite = _sprites[2];
                    // The gem layout hides the cost image; ShowArtifacts and SetDustForBuy switch
                    // it back on.
                    _costImage.gameObject.SetActive(false);
                    break;
            }

            if (paymentItemType == MarketItemType.Gems)
            {
                // Gem packs are priced in real money held in hundredths. An amount of 499 shows as
                // $4.99, while 500 shows as $5 because the double is formatted without trailing
                // zeros.
                var realMoney = "$" + marketPack.Price.Amount / 100.0;
                SelectViewForBtn(OutOfResourcesType.Gems, realMoney);
                _costTxt.text = realMoney;
            }
            else
            {
                // Coin packs show their price as the raw amount, both on the button and in the
                // cost block.
                SelectViewForBtn(OutOfResourcesType.Coins, marketPack.Price.Amount.ToString());
                _costTxt.text = marketPack.Price.Amount.ToString();
            }
            _amountTxt.text = "+" + amount;
        }

        /// <summary>
        /// Shows one artifact on the artifact card, using a copy of the data's artifact whose Count
        /// is the requested amount. The button price is unit price times Amount, for example 20
        /// gems × 3 = 60.
        /// </summary>
        public void ShowArtifact()
        {
            _amountGameObject.SetActive(false);
            _costGameObject.gameObject.SetActive(false);
            _imageItem.gameObject.SetActive(false);
            _artifactCard.gameObject.SetActive(true);
            var artifact = new GameArtifact
            {
                Id = Data.Artifact.Id,
                Identifier = Data.Artifact.Identifier,
                Rarity = Data.Artifact.Rarity,
                BuyPriceInGems = Data.Artifact.BuyPriceInGems,
                Count = (int) Data.Amount
            };
            _artifactCard.Init(artifact, true);
            _title.UpdateValue(LocalizedTextKey.OutOfResourcesArtifactTitle);
            var cost = Data.Artifact.BuyPriceInGems*Data.Amount;

            // Uses the plural text when more than one copy is needed.
            var key = Data.Amount > 1 ? LocalizedTextKey.ArtifactsPopupDesc : LocalizedTextKey.ArtifactPopupDesc;
            _desc.UpdateValue(key.ToString(), Data.Amount);
            SelectViewForBtn(OutOfResourcesType.Artifact, cost.ToString());
        }

        /// <summary>
        /// Totals the gem price and piece count over ArtifactsForEvolve. For example, 2 pieces at
        /// 10 gems and 1 at 15 give a Cost of 35 and a count of 3. A null dictionary leaves both at
        /// zero.
        /// </summary>
        public void ShowArtifacts()
        {
            _artifactCard.gameObject.SetActive(false);
            _imageItem.gameObject.SetActive(true);
            _amountGameObject.SetActive(false);
            _costGameObject.gameObject.SetActive(false);
            _costImage.gameObject.SetActive(true);
            _imageItem.transform.localScale = Vector3.one;
            _imageItem.SetSprite(_guiAtlas, "icon_gems3");
            _costImage.sprite = _sprites[2];
            _title.UpdateValue(LocalizedTextKey.OutOfResourcesArtifactTitle);
            Cost = 0;
            var count = 0;
            if (Data.ArtifactsForEvolve != null)
            {
                foreach (var artifact in Data.ArtifactsForEvolve)
                {
                    Cost += artifact.Key.BuyPriceInGems*artifact.Value;
                    count += artifact.Value;
                }
            }

            var key = Data.Amount > 1 ? LocalizedTextKey.ArtifactsPopupDesc : LocalizedTextKey.ArtifactPopupDesc;
            _desc.UpdateValue(key.ToString(), count);
            SelectViewForBtn(OutOfResourcesType.Artifact, Cost.ToString());
        }

        /// <summary>
        /// Shows dustCount dust priced at countGems. The item image is scaled to 0.8 on every axis
        /// here; SetProductForBuy and ShowArtifacts reset the scale to 1.
        /// </summary>
        public void SetDustForBuy(int dustCount, int countGems)
        {
            _artifactCard.gameObject.SetActive(false);
            _imageItem.gameObject.SetActive(true);
            _amountGameObject.SetActive(false);
            _costGameObject.gameObject.SetActive(false);
            _costImage.gameObject.SetActive(true);
            _imageItem.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            _title.UpdateValue(LocalizedTextKey.OutOfResourcesDustTitle);
            _desc.UpdateValue(LocalizedTextKey.OutOfResourcesDustDesc.ToString(), dustCount);
            _imageItem.SetSprite(_popupsAtlas, "icon_dust");
            _costImage.sprite = _sprites[2];
            SelectViewForBtn(OutOfResourcesType.Dust, countGems.ToString());
        }

        /// <summary>
        /// Writes the button price. Gems clear the button icon, every other listed type uses the
        /// second button sprite, and an unlisted type keeps the current icon.
        /// </summary>
        private void SelectViewForBtn(OutOfResourcesType type, string value)
        {
            switch (type)
            {
                case OutOfResourcesType.Gems:
                    _buttonAmountImage.sprite = null;
                    break;
                case OutOfResourcesType.Coins:
                case OutOfResourcesType.Dust:
                case OutOfResourcesType.Artifact:
                case OutOfResourcesType.Artifacts:
                    _buttonAmountImage.sprite = _buttonSprites[1];
                    break;
            }
            _buttonAmountTxt.text = value;
        }

        #endregion

        #region EventManage

        protected override void OnEnable()
        {
            base.OnEnable();

            // Subscribed on each enable and dropped on disable, which pairs with the handler
            // removing itself after one click.
            _buyButton.OnClick += BuyButtonClickHandler;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            _buyButton.OnClick -= BuyButtonClickHandler;
        }

        /// <summary>
        /// Handles one click per enable: the handler unsubscribes before acting, so repeated taps
        /// do not start repeated purchases. In debug mode the popup just closes instead of buying.
        /// </summary>
        private void BuyButtonClickHandler()
        {
            _buyButton.OnClick -= BuyButtonClickHandler;

            if (ValueObject.IsDebug)
                Close();
            else
            {
                BuyButtonClickSignal.Dispatch();
            }
        }

        #endregion

        public override void Close()
        {
            // The signal is dispatched before base.Close, so its listeners run before the base
            // close logic.
            ClosePopupSignal.Dispatch();            
            base.Close();
        }
    }
}
