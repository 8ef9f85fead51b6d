/*
 * Renders one mailbox row from a MailBoxVo and handles its single action button. Initialize shows
 * the button, hides the check mark and puts in a default name when the name is empty. It then
 * picks the background colour, text, button sprite and label, and which reward icon to show
 * (energy, gift or gems) from the message type. A click hides the button, shows the check mark and
 * sends this row's CurrentIndex through OnClickItem. MoveGiftTo animates the gift icon away and
 * then puts it back hidden, using the transform that Awake caches.
 */
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Popup.InviteFriends;
using Minonix.Client.SmartLocalizationHelpers;
using Motor.Protocol.Messages;
using SmartLocalization;
using SmartLocalization.Editor;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.MailBox
{
    public class MailBoxItem : BaseMailBoxItem
    {
        /// <summary>
        /// Sprite ids passed to SetSprite on the button. The take-style rows use the first one and
        /// the energy request row uses the second.
        /// </summary>
        private const int GreenBtnSpriteId = 72; 
        private const int BlueBtnSpriteId = 16; 

        [SerializeField]
        private UserAvatar _userAvatar;

        [SerializeField]
        private tk2dSprite _tk2dSprite;

        [SerializeField]
        private GameObject _energyGameObject;

        [SerializeField]
        private GameObject _gemsGameObject;

        [SerializeField]
        private GameObject _giftGameObject;

        [SerializeField]
        private LocalizedText _mainText;

        [SerializeField]
        private GameObject _checkerGameObject;

        [SerializeField]
        private LocalizedText _checkerText;

        [SerializeField]
        private tk2dUIItem _tk2dUiItemBtn;

        [SerializeField]
        private Color _responceColor;

        [SerializeField]
        private Color _requestColor;

        [SerializeField]
        private tk2dBaseSprite _btnSprite;

        [SerializeField]
        private Text _btnText;

        /// <summary>
        /// Cached in Awake so that MoveGiftTo can tween it. MoveGiftTo depends on Awake having run
        /// first.
        /// </summary>
        private Transform _giftTransform;

        /// <summary>
        /// The icon's position when a tween starts, restored once the tween completes.
        /// </summary>
        private Vector3 _giftStartPosition;

        private bool _isSended;

        /// <summary>
        /// Setting this to true hides the button and shows the check mark. Setting it to false
        /// changes only the flag, so a reused row gets its visible button back from Initialize, not
        /// from this setter.
        /// </summary>
        public override bool IsSended
        {
            get { return _isSended; }
            set
            {
                _isSended = value;

                if (value)
                {
                    _tk2dUiItemBtn.gameObject.SetActive(false);
                    _checkerGameObject.SetActive(true);
                }
            }
        }

        public override void Initialize(MailBoxVo dataVo)
        {
            base.Initialize(dataVo);

            // Resets the sent state a previous message may have left on this row. Types that fall
            // to the default case get only this reset and the name fallback.
            _tk2dUiItemBtn.gameObject.SetActive(true);

            _checkerGameObject.SetActive(false);

            // Writes the fallback name back into the shared MailBoxVo, so anything reading Name
            // afterwards sees App.Instance.DefaultName and not an empty value.
            MailBoxVo.Name = string.IsNullOrEmpty(MailBoxVo.Name) ? App.Instance.DefaultName : MailBoxVo.Name;

            switch (MailBoxVo.Type)
            {
                case MailBoxType.EnergyRequest:
                    _userAvatar.gameObject.SetActive(true);
                    _tk2dSprite.color = _requestColor;
                    _mainText.UpdateValue(LocalizedTextKey.MailBoxRequestEnergy, MailBoxVo.Name);
                    _btnSprite.SetSprite(BlueBtnSpriteId);
                    _btnText.text = LanguageManagerExt.GetTextValueOrKeyname(LocalizedTextKey.SendBtn);

                    _checkerText.UpdateValue(LocalizedTextKey.Sent);
                    SelectType(true);
                    _userAvatar.LoadImage(dataVo.FbId);
                    break;
                case MailBoxType.EnergyResponce:
                    _userAvatar.gameObject.SetActive(true);
                    _tk2dSprite.color = _responceColor;
                    _mainText.UpdateValue(LocalizedTextKey.MailBoxResponceEnergy, MailBoxVo.Name);
                    _btnSprite.SetSprite(GreenBtnSpriteId);
                    _btnText.text = LanguageManagerExt.GetTextValueOrKeyname(LocalizedTextKey.TakeBtn);
                    _checkerText.UpdateValue(LocalizedTextKey.Received);
                    SelectType(true);
                    _userAvatar.LoadImage(dataVo.FbId);
                    break;
                // A gift request row uses the gift-response text and the take button, and
                // SelectType(false) shows the gift icon in place of the energy icon.
                case MailBoxType.GiftRequest:
                    _userAvatar.gameObject.SetActive(true);
                    _tk2dSprite.color = _responceColor;
                    _mainText.UpdateValue(LocalizedTextKey.MailBoxResponceGift, MailBoxVo.Name);
                    _btnSprite.SetSprite(GreenBtnSpriteId);
                    _btnText.text = LanguageManagerExt.GetTextValueOrKeyname(LocalizedTextKey.TakeBtn);

                    _checkerText.UpdateValue(LocalizedTextKey.Received);
                    SelectType(false);
                    _userAvatar.LoadImage(dataVo.FbId);
                    break;
                case MailBoxType.PromoGiftBag:
                case MailBoxType.PromoGiftEnergy:
                case MailBoxType.PromoGiftGems:
                    // Promo gifts have no sender, so the avatar is hidden and no image is loaded.
                    // SelectTypeForPromoGift sets the main text because it depends on the item
                    // amount.
                    _userAvatar.gameObject.SetActive(false);
                    _tk2dSprite.color = _responceColor;
                    _btnSprite.SetSprite(GreenBtnSpriteId);
                    _btnText.text = LanguageManagerExt.GetTextValueOrKeyname(LocalizedTextKey.TakeBtn);

                    _checkerText.UpdateValue(LocalizedTextKey.Received);
                    SelectTypeForPromoGift();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Tweens the gift icon to centerPosition in 0.3 s with linear easing; the false argument
        /// makes the target absolute. On completion the icon snaps back to its start position and
        /// is deactivated, then onCompleteAction runs if it is not null.
        /// </summary>
        internal void MoveGiftTo(Vector3 centerPosition, Action onCompleteAction)
        {
            _giftStartPosition = _giftTransform.position;

            // Stops any tween still running on the icon, so a repeated call does not leave two
            // tweens moving it.
            Go.killAllTweensWithTarget(_giftTransform);

            Go.to(_giftTransform, 0.3f, new GoTweenConfig().position(centerPosition, false)
                .setEaseType(GoEaseType.Linear).onComplete(delegate(AbstractGoTween tween)
                {
                    _giftTransform.position = _giftStartPosition;
                    _giftGameObject.SetActive(false);

                    if (onCompleteAction != null)
                        onCompleteAction();
                }));
        }

        protected override void Awake()
        {
            base.Awake();
            _giftTransform = _giftGameObject.transform;
        }

        /// <summary>
        /// The click handler is added here and removed in OnDisable, so a row that is disabled and
        /// enabled again still has exactly one subscription.
        /// </summary>
        void OnEnable()
        {
            _tk2dUiItemBtn.OnClick += OnClickHandler;
        }

        void OnDisable()
        {
            _tk2dUiItemBtn.OnClick -= OnClickHandler;
        }

        void OnClickHandler()
        {
            _tk2dUiItemBtn.gameObject.SetActive(false);
            _checkerGameObject.SetActive(true);
            IsSended = true;

            // Sends the row index, not the MailBoxVo. The listener has to map the index back to
            // its own data.
            if (OnClickItem != null)
            {
                OnClickItem.Dispatch(CurrentIndex);
            }
        }

        /// <summary>
        /// Shows exactly one of the energy and gift icons: true shows energy, false shows gift.
        /// </summary>
        void SelectType(bool isEnergy)
        {
            _energyGameObject.SetActive(isEnergy);
            _giftGameObject.SetActive(!isEnergy);
        }

        /// <summary>
        /// Called only for the three promo types, so the final else branch handles PromoGiftGems.
        /// </summary>
        void SelectTypeForPromoGift()
        {
            if (MailBoxVo.Type == MailBoxType.PromoGiftBag)
            {
                _giftGameObject.SetActive(true);
                _energyGameObject.SetActive(false);
                _gemsGameObject.SetActive(false);
                _mainText.UpdateValue(LocalizedTextKey.MailBoxPromoGiftBag);

            }
            else if (MailBoxVo.Type == MailBoxType.PromoGiftEnergy)
            {
                _energyGameObject.SetActive(true);
                _giftGameObject.SetActive(false);
                _gemsGameObject.SetActive(false);
                // Assumes that GameItem is an EnergyGameItem for this type; any other runtime type
                // makes the cast throw InvalidCastException.
                _mainText.UpdateValue(LocalizedTextKey.MailBoxPromoGiftEnergy, ((EnergyGameItem)MailBoxVo.GameItem).Amount);
            }
            else
            {
                _gemsGameObject.SetActive(true);
                _giftGameObject.SetActive(false);
                _energyGameObject.SetActive(false);
                // Assumes that GameItem is a GemsGameItem for this type.
                _mainText.UpdateValue(LocalizedTextKey.MailBoxPromoGiftGems, ((GemsGameItem)MailBoxVo.GameItem).Amount);
            }
        }
    }
}
