/*
 * Shows one artifact slot of an evolve. Init compares the player's owned count with the required
 * count and shows either a full count or the shortfall with a gem buy control. A click on either
 * buy control dispatches the artifact id and missing count through OnBuyClick. The click handlers
 * detach on the first click and are attached again only when the object is re-enabled.
 */
using Motor.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Screens.UpgradeEvolve
{
    using strange.extensions.signal.impl;

    public class EvolveMaterialContent : MonoBehaviour
    {
        [SerializeField] private Text _countText;

        [SerializeField] private Text _costText;

        [SerializeField] private tk2dUIItem _buyButton;

        [SerializeField] private GameObject _animation;

        [SerializeField] private GameObject _cardBack;

        [SerializeField] private tk2dUIItem _buyColliderItem;

        private Signal<int, int> _onBuyClick;

        private Artifact _artifact;

        private int _userCount;

        private int _totalCount;

        private int _needCount;

        internal Signal<int, int> OnBuyClick
        {
            get
            {
                return _onBuyClick;
            }

            set
            {
                // The setter keeps the first signal assigned; once it is non-null, later
                // assignments are ignored.
                _onBuyClick = _onBuyClick ?? value;
            }
        }

        private void OnEnable()
        {
            _buyButton.OnClick += BuyButtonOnClick;
            _buyColliderItem.OnClick += BuyButtonOnClick;
        }

        private void BuyButtonOnClick()
        {
            // Detaching both controls makes the purchase dispatch happen once per enable.
            _buyButton.OnClick -= BuyButtonOnClick;
            _buyColliderItem.OnClick -= BuyButtonOnClick;
            OnBuyClick.Dispatch(_artifact.Id, _needCount);
        }

        private void OnDisable()
        {
            _animation.SetActive(false);
            _cardBack.SetActive(false);
            _buyButton.OnClick -= BuyButtonOnClick;
            _buyColliderItem.OnClick -= BuyButtonOnClick;
        }

        public void Init(Artifact artifact, int totalCount)
        {
            _artifact = artifact;
            _totalCount = totalCount;
            _userCount = Minonix.Client.Core.App.Instance.UserInfo.GetArtifactsCount(artifact.Id);
            // Example: 5 required and 2 owned gives a need of 3, shown as "2/5" with a cost of
            // price times 3; owning 7 shows "5/5" and hides the buy controls.
            _needCount = _totalCount - _userCount;
            if (_userCount >= _totalCount)
            {
                _countText.text = _totalCount + "/" + _totalCount;
                _buyButton.gameObject.SetActive(false);
                _buyColliderItem.gameObject.SetActive(false);
            }
            else
            {
                _countText.text = _userCount + "/" + _totalCount;
                // Artifacts with a gem price of 0 show no buy controls, so the shortfall can only
                // be shown, not bought here.
                var buyInGems = _artifact.BuyPriceInGems != 0;
                _buyButton.gameObject.SetActive(buyInGems);
                _buyColliderItem.gameObject.SetActive(buyInGems);
                _costText.text = (artifact.BuyPriceInGems * _needCount).ToString();
            }
        }

        public void SetShowBg(bool flag)
        {
            _cardBack.SetActive(flag);
        }

        public void PlayAnimation()
        {
            _animation.SetActive(true);
        }
    }
}
