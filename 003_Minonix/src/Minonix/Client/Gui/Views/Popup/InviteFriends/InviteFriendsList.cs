/*
 * Scrollable, pooled list of invitable friends with a select-all toggle and an action button that
 * is enabled only while something is selected. It keeps its own copy of the full user list.
 * FilterOn shows a subset of that copy, and UpdateList removes the selected users after they have
 * been invited. Selection lives on each data object's IsSelected flag; rows call
 * OnCheckItemAction, and the list keeps the toggle and button in step.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Gui.Core.tk2d;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Client.SocialNetwork.Data.Models;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Minonix.Client.Gui.Views.Popup.InviteFriends {
    public class InviteFriendsList : BaseScrollViewWithPool<FriendItem, IInvitableUserVo> {
        #region Fields

        [SerializeField]
        private tk2dUIToggleControl _tk2dUIToggleControl;

        [SerializeField]
        private DisableableButton _disableableButton;

        /// <summary>
        /// Full, unfiltered copy of the data. FilterOn reads from it and UpdateList removes invited
        /// users from it.
        /// </summary>
        private List<IInvitableUserVo> _usersData;
        private bool _isUpdated;

        #endregion //Fields

        #region Properties

        public int CoinsRewardForFriendInviting {
            get;
            set;
        }
        #endregion //Properties

        #region Public Methods
        /// <summary>
        /// Removes each selected user and clears its flag, turns off select-all, disables the
        /// button and rebuilds the list. SelectedItemsData returns a new list, so removing from
        /// _usersData while looping over it is allowed.
        /// </summary>
        public void UpdateList() {
            _isUpdated = true;
            foreach(var selectedItem in SelectedItemsData) {
                _usersData.Remove(selectedItem);
                selectedItem.IsSelected = false;
            }
            _tk2dUIToggleControl.IsOn = false;
            _disableableButton.SetEnabled(false);
            InitializeList(_usersData);
        }

        public
        override void InitializeList(List<IInvitableUserVo> data) {
            _usersData = data != null ? new List<IInvitableUserVo>(data) : new List<IInvitableUserVo>();
            base.InitializeList(_usersData);
            _tk2dUIToggleControl.enabled = Items.Count != 0;
            if(_isUpdated) {
                UpdateListByItemId();
            }
        }
       
        protected override void Start() {
            base.Start();
            UpdateListGraphics();
        }

        protected override void OnEnable() {
            base.OnEnable();
            TakeOffSelection();
            _tk2dUIToggleControl.OnSimpleClick += Tk2dUiToggleControlOnSimpleClick;
        }

        protected override void OnDisable() {
            _tk2dUIToggleControl.OnSimpleClick -= Tk2dUiToggleControlOnSimpleClick;
        }

        private void Tk2dUiToggleControlOnSimpleClick() {
            SelectItems(_tk2dUIToggleControl.IsOn);
        }

        /// <summary>
        /// Turning any item off clears select-all. Turning one on sets select-all only if every
        /// item is now selected. For example, with three items and two checked, checking the third
        /// turns select-all on.
        /// </summary>
        private void OnCheckItemAction(bool isOn) {
            _disableableButton.SetEnabled(HasSelectedItem);
            if(!isOn) {
                _tk2dUIToggleControl.IsOn = false;
            } else {
                foreach(var item in Items) {
                    if(!item.IsSelected) {
                        return;
                    }
                }
                _tk2dUIToggleControl.IsOn = true;
            }
        }

        /// <summary>
        /// Resets selection every time the list is enabled, so a reopened popup starts with nothing
        /// checked.
        /// </summary>
        public void TakeOffSelection() {
            _tk2dUIToggleControl.IsOn = false;
            _disableableButton.SetEnabled(false);
            SelectItems(false);
        }

        /// <summary>
        /// Sets the flag on every item and then redraws the pooled rows, because rows only read
        /// IsSelected when they are initialized.
        /// </summary>
        private void SelectItems(bool isAll) {
            foreach(var item in Items) {
                item.IsSelected = isAll;
            }
            UpdateCurrentData();
        }

        /// <summary>
        /// Each new pooled row is wired to the selection callback and gets the reward count that is
        /// current at the moment it is created.
        /// </summary>
        protected override FriendItem CreateItemInstance() {
            var item = Instantiate(ItemPrefab);
            item.OnCheckItemAction += OnCheckItemAction;
            item.CoinsRewardForFriendInviting = CoinsRewardForFriendInviting;
            return item;
        }

        /// <summary>
        /// Builds the filtered list from the full copy; a null match keeps everything. It calls the
        /// base InitializeList directly so _usersData stays unfiltered. Selections are flags on the
        /// data objects, so they survive filtering, and the button still reflects whether any shown
        /// item is selected.
        /// </summary>
        public void FilterOn(Func<IInvitableUserVo, bool> match) {
            var data = new List<IInvitableUserVo>();
            for(int i = 0; i < _usersData.Count; i++) {
                var currentData = _usersData[i];
                if(match == null || match(currentData)) {
                    data.Add(currentData);
                }
            }
            _tk2dUIToggleControl.IsOn = false;
            base.InitializeList(data);
            _tk2dUIToggleControl.enabled = Items.Count != 0;
            _disableableButton.SetEnabled(HasSelectedItem);
        }

        /// <summary>
        /// Redraws both the unused and the cached pooled rows so every row shows the current
        /// IsSelected values.
        /// </summary>
        private void UpdateCurrentData() {
            for(int i = 0; i < _unusedContentItems.Count; i++) {
                _unusedContentItems[i].RefreshData();
            }

            for(int i = 0; i < _cachedContentItems.Count; i++) {
                _cachedContentItems[i].RefreshData();
            }
        }
        #endregion //Public Methods

        #region Private Methods

        private bool HasSelectedItem {
            get {
                foreach(var item in Items) {
                    if(item.IsSelected) {
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion //Private Methods

        #region Properties

        public List<IInvitableUserVo> SelectedItemsData {
            get {
                var result = new List<IInvitableUserVo>();
                foreach(var item in Items) {
                    if(item.IsSelected) {
                        result.Add(item);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Each name is followed by a space, for example "Ann Bob ", with a trailing space; empty
        /// when nothing is selected.
        /// </summary>
        public string SelectedItemsNames {
            get {
                string names = string.Empty;
                foreach(var item in SelectedItemsData) {
                    names = names + item.Name + " ";
                }

                return names;
            }
        }

        public List<string> SelectedItemIds {
            get {
                var ids = new List<string>();
                foreach(var item in Items) {
                    if(item.IsSelected) {
                        ids.Add(item.Id);
                    }
                }

                return ids;
            }
        }

        #endregion //Properties
    }
}
