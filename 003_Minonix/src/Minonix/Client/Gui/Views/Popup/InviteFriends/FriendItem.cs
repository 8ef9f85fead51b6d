/*
 * A scroll-list row for one invitable friend: it shows the name, the avatar and, for friends not
 * yet invited, a coin reward label. It also keeps a checkbox in step with the friend's IsSelected
 * flag. A press on the row counts as a tap only if the pointer stays within a distance set by the
 * screen DPI. Releasing after such a tap flips the checkbox, and the toggle handler writes the
 * state back to the data and reports it through OnCheckItemAction.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Client.SocialNetwork.Data.Models;
using SmartLocalization;
using System;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

namespace Minonix.Client.Gui.Views.Popup.InviteFriends {
    public class FriendItem : BaseScrollViewPoolItem<IInvitableUserVo> {

        #region Fields

        [SerializeField]
        private tk2dUIToggleButton _checkButton;

        [SerializeField]
        private UserAvatar _userAvatar;

        [SerializeField]
        private Text _avatarName;

        [SerializeField]
        private GameObject _rewardGameObject;

        [SerializeField]
        private Text _rewardCount;

        [SerializeField]
        private tk2dUIItem _uiItem;

        private IInvitableUserVo _userVo;
        private bool _isPressed;
        private Vector2 _pointerDownPos;
        /// <summary>
        /// Largest pointer movement, in pixels, that still counts as a tap. OnEnable recalculates
        /// it from the screen DPI.
        /// </summary>
        private float _clickShiftRange = 12f;
        #endregion //Fields

        #region Events

        /// <summary>
        /// Raised with the new check state after IsSelected is updated; the owning list uses it to
        /// refresh its select-all toggle and action button.
        /// </summary>
        public Action<bool> OnCheckItemAction;

        #endregion

        #region Properties

        /// <summary>
        /// Copied in by the list when the item is created; shown as the "+N" reward label.
        /// </summary>
        public int CoinsRewardForFriendInviting {
            get;
            set;
        }

        #endregion //Properties

        #region Public Methods

        /// <summary>
        /// Records where the press started so Update can cancel the tap if the pointer moves too
        /// far, as in a scroll drag.
        /// </summary>
        public void OnPointerDown() {
            _isPressed = true;
            _pointerDownPos = Input.mousePosition;
        }

        public void OnPointerUp() {
            if(_isPressed) {
                _checkButton.IsOn = !_checkButton.IsOn;
                _isPressed = false;
            }
        }

        /// <summary>
        /// Computes 0.7 / 2.54 × dpi, with 96 used when Screen.dpi reports 0. At 96 dpi that is
        /// about 26.5 pixels; at 326 dpi about 89.8.
        /// </summary>
        private void CalculateRange() {
            const float shiftValueInDm = 0.7f;
            const float dmInOneInch = 2.54f;
            _clickShiftRange = shiftValueInDm/dmInOneInch*(Screen.dpi > 0 ? Screen.dpi : 96);
        }

        /// <summary>
        /// While pressed, compares the current pointer position with the press position. Moving
        /// past the range cancels the press, so the release does not toggle.
        /// </summary>
        protected override void Update() {
            if(_isPressed) {
                float distance = Vector2.Distance(_pointerDownPos, Input.mousePosition);

                if(distance > _clickShiftRange) {
                    _isPressed = false;
                }
            }
        }

        private void OnEnable() {
            _checkButton.OnToggle += CheckButtonOnOnToggle;
            CalculateRange();
            _uiItem.OnDown += OnPointerDown;
            _uiItem.OnRelease += OnPointerUp;
        }

        private void OnDisable() {
            _checkButton.OnToggle -= CheckButtonOnOnToggle;
            _uiItem.OnDown -= OnPointerDown;
            _uiItem.OnRelease -= OnPointerUp;
        }

        private void CheckButtonOnOnToggle(tk2dUIToggleButton tk2dUiToggleButton) {
            _userVo.IsSelected = tk2dUiToggleButton.IsOn;
            if(OnCheckItemAction != null) {
                OnCheckItemAction(tk2dUiToggleButton.IsOn);
            }
        }

        /// <summary>
        /// A null value keeps whatever the row showed before. The reward label is updated only when
        /// shown, for example "+77" for a reward of 77.
        /// </summary>
        public override void Initialize(IInvitableUserVo userVO) {
            _userVo = userVO;
            if(userVO != null) {
                _avatarName.text = _userVo.Name;
                _checkButton.IsOn = _userVo.IsSelected;

                if(!_userVo.IsSilhouette) {
                    _userAvatar.LoadImageByUrl(_userVo.GetPhotoUrl());
                } else {
                    _userAvatar.SetDefaultAvatar();
                }

                _rewardGameObject.SetActive(!_userVo.IsInvitedAlready);

                if(!_userVo.IsInvitedAlready) {
                    _rewardCount.text = "+" + CoinsRewardForFriendInviting;
                }
            }
        }

        /// <summary>
        /// Redraws from the same data object, so changes made to IsSelected by the list appear in
        /// the row.
        /// </summary>
        public void RefreshData() {
            Initialize(_userVo);
        }
        #endregion //Public Methods
    }
}
