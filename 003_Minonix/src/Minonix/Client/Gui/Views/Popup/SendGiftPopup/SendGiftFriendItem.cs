/*
 * A friend row in the send-gift scroll list that binds a HeroesFbUserVo to a checkbox, a name and
 * an avatar. Taps are detected by hand: OnDown records the pointer position, and Update cancels
 * the press once the pointer moves more than _clickShiftRange pixels. OnRelease flips the checkbox
 * only if the press survived, so dragging the scroll list does not toggle the row. The toggle
 * writes IsSelected back into the user object and reports the new state through OnCheckItemAction,
 * which the list uses to update its select-all and send controls.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Views.Popup.InviteFriends;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using UnityEngine;
using UnityEngine.UI;


namespace Minonix.Client.Gui.Views.Popup.SendGiftPopup
{
    public class SendGiftFriendItem : BaseScrollViewPoolItem<HeroesFbUserVo>
    {
        [SerializeField]
        private tk2dUIToggleButton _checkButton;

        [SerializeField]
        private UserAvatar _userAvatar;

        [SerializeField]
        private Text _avatarName;

        [SerializeField]
        private tk2dUIItem _uiItem;

        private HeroesFbUserVo _userVo;
        private bool _isPressed;
        private Vector2 _pointerDownPos;
        private float _clickShiftRange = 12f;

        public System.Action<bool> OnCheckItemAction;

        public void OnPointerDown()
        {
            _isPressed = true;
            _pointerDownPos = Input.mousePosition;
        }

        public void OnPointerUp()
        {
            if (_isPressed)
            {
                _checkButton.IsOn = !_checkButton.IsOn;
                _isPressed = false;
            }
        }

        private void CalculateRange()
        {
            var mmInInches = 0.7f;
            // The range scales with screen density, falling back to 96 dpi when Screen.dpi reports
            // 0; at 96 dpi it is 0.7 / 2.54 * 96 ≈ 26.5 pixels.
            _clickShiftRange = mmInInches / 2.54f * (Screen.dpi > 0? Screen.dpi : 96f);
        }

        protected override void Update()
        {
            if (_isPressed)
            {
                var distance = Vector2.Distance(_pointerDownPos, Input.mousePosition);

                if (distance > _clickShiftRange)
                {
                    _isPressed = false;
                }
            }
        }

        private void OnEnable()
        {
            _checkButton.OnToggle += CheckButtonOnOnToggle;
            CalculateRange();
            _uiItem.OnDown += OnPointerDown;
            _uiItem.OnRelease += OnPointerUp;
        }

        private void OnDisable()
        {
            _checkButton.OnToggle -= CheckButtonOnOnToggle;

            _uiItem.OnDown -= OnPointerDown;
            _uiItem.OnRelease -= OnPointerUp;
        }

        private void CheckButtonOnOnToggle(tk2dUIToggleButton tk2dUiToggleButton)
        {
            _userVo.IsSelected = tk2dUiToggleButton.IsOn;
            if (OnCheckItemAction != null)
            {
                OnCheckItemAction(tk2dUiToggleButton.IsOn);
            }
            
        }

        public override void Initialize(HeroesFbUserVo userVO)
        {
            _userVo = userVO;
            if (userVO != null)
            {
                _avatarName.text = _userVo.Name;
                _checkButton.IsOn = _userVo.IsSelected;

                if (!_userVo.IsSilhouette)
                {
                    _userAvatar.LoadImageByUrl(_userVo.GetPhotoUrl());
                }
                else
                {
                    _userAvatar.SetDefaultAvatar();
                }
            }
        }

        /// <summary>
        /// Re-reads the bound object, so changes to IsSelected made elsewhere, such as by
        /// select-all, show up in the checkbox.
        /// </summary>
        public void RefreshData()
        {
            Initialize(_userVo);
        }

    }
}
