/*
 * Row of the ask-friends list that shows a friend's name, avatar and selection check box. A tap
 * anywhere on the row becomes a toggle. A press records the pointer position, and the release
 * toggles only if the pointer stayed within about 0.7 cm, so dragging the list does not change
 * selections. Each toggle is written to the friend's value object and reported through
 * OnCheckItemAction.
 */
using System;
using Minonix.Client.Gui.Views.Popup.InviteFriends;

using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Client.SocialNetwork.Data.Models;

using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.AskFriendsPopup
{
    public class AskFriendItem : BaseScrollViewPoolItem<IInvitableUserVo>
    {
        [SerializeField]
        private tk2dUIToggleButton _checkButton;

        [SerializeField]
        private UserAvatar _userAvatar;
        [SerializeField]
        private Text _avatarName;
        [SerializeField]
        private tk2dUIItem _uiItem;
    
        private IInvitableUserVo _userVo;

        private bool _isPressed;
        private Vector2 _pointerDownPos;
        public Action<bool> OnCheckItemAction;

        #region Private

            /// <summary>
            /// Pixel distance a press may drift and still count as a tap; recalculated from screen
            /// DPI in OnEnable.
            /// </summary>
            private float _clickShiftRange = 12f;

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
                float seekAreaSize = 0.7f; //cm
                // Converts centimetres to pixels as 0.7 / 2.54 inches times DPI. That gives about
                // 89.8 px at 326 dpi, or about 26.5 px at the 96 dpi fallback when Screen.dpi
                // reports 0.
                _clickShiftRange = seekAreaSize / 2.54f * (Screen.dpi > 0 ? Screen.dpi : 96f);
            }

            protected override void Update()
            {
                if (_isPressed)
                {
                    // Once the pointer drifts past the range, the press is cancelled and the
                    // release no longer toggles.
                    float distance = Vector2.Distance(_pointerDownPos, Input.mousePosition);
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
                // Keeps the selection on the value object, so a reused pooled row restores it in
                // Initialize.
                _userVo.IsSelected = tk2dUiToggleButton.IsOn;

                if (OnCheckItemAction != null)
                {
                    OnCheckItemAction.Invoke(tk2dUiToggleButton.IsOn);
                }
            }

        #endregion

        #region IScrollViewPoolItem<IInvitableUserVo>

            public override void Initialize(IInvitableUserVo userVO)
            {
                _userVo = userVO;

                // A null item is stored, but the previous name, avatar and check state stay on
                // screen.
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

        #endregion


        /// <summary>
        /// Re-applies the current item, for example after its fields changed.
        /// </summary>
        public void RefreshData()
        {
            Initialize(_userVo);
        }
    }
}
