/*
 * Deck variant of the artifact details popup that adds a gem buy button and a find-it tab. Init
 * does nothing while the popup is hidden. Otherwise it fills the base card, resets the tab group
 * to the first tab, shows the buy button only for a positive price, and enables the find-it toggle
 * only when sources exist. Buying opens the out-of-resources popup for one artifact with
 * UpdateCount as its callback, which refreshes the model's count and the card from user data.
 */
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New.FindIt;
using JetBrains.Annotations;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.New
{
    public class ArtifactDeckCardDetailsPopup : ArtifactCardDetailsPopup
    {
        [Space]
        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _buyButton;

        [SerializeField]
        [UsedImplicitly]
        private Text _priceText;

        [SerializeField]
        [UsedImplicitly]
        private FindItView _findArtifactView;
        
        [SerializeField]
        [UsedImplicitly]
        private tk2dUIToggleButtonGroup _toggleButtonGroup;
        
        [SerializeField]
        [UsedImplicitly]
        private GameObject _fintItToggleButton;
        
        protected override void Init(ArtifactDetailsData viewModel)
        {
            if (IsHidden)
                return;

            base.Init(viewModel);

            // Each Init reopens on the first tab.
            _toggleButtonGroup.SelectedIndex = 0;
            
            // A price of 0 hides the button, though the price text is still set to "0".
            _buyButton.gameObject.SetActive(viewModel.ArtifactCard.BuyPriceInGems > 0);
            _priceText.text = viewModel.ArtifactCard.BuyPriceInGems.ToString();
            
            // Switched off first, so a model with no sources does not keep a tab left on by an
            // earlier model.
            _fintItToggleButton.SetActive(false);
            if (viewModel.FindElementIns != null && viewModel.FindElementIns.Count > 0)
            {
                _findArtifactView.ApplyModel(ViewModel.FindElementIns);
                _fintItToggleButton.SetActive(true);
            }
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();

            // The buy handler is attached only while the popup is enabled.
            _buyButton.OnClick += BuyButtonOnClick;
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();

            _buyButton.OnClick -= BuyButtonOnClick;
        }

        private void BuyButtonOnClick()
        {
            // Added on top of the current view; after the purchase flow, UpdateCount refreshes
            // this popup.
            MonoSingleton<ViewManager>.Instance.AddViewToCurrent("OutOfResourcesPopup",
                new OutOfResourcesVO()
                {
                    OutOfResourcesType = Client.Gui.Views.Popup.OutOfResources.OutOfResourcesType.Artifact,
                    Amount = 1,
                    Artifact = ViewModel.ArtifactCard,
                    CallbackAction = UpdateCount
                });
        }
        
        private void UpdateCount()
        {
            // Updates the model's count, then the card reads the count again from the same user
            // data.
            ViewModel.ArtifactCard.Count = App.Instance.UserInfo.Artifacts[ViewModel.ArtifactCard.Id];
            _cardView.UpdateCount();
        }
    }
}
