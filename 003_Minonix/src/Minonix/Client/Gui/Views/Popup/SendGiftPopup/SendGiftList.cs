/*
 * A pooled scroll list of giftable friends with a select-all toggle and a send button. Selection
 * is stored in each HeroesFbUserVo's IsSelected, and the selection queries scan Items to build
 * their results. Items report check changes through OnCheckItemAction, which is attached when each
 * item is instantiated. The list keeps the send button enabled only while something is selected,
 * and keeps select-all on only while every item is. _usersData holds a private copy of the full
 * list, which lets FilterOn narrow the rows shown and lets UpdateList drop friends after a send.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Core.tk2d;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;

namespace Minonix.Client.Gui.Views.Popup.SendGiftPopup
{
    public class SendGiftList : BaseScrollViewWithPool<SendGiftFriendItem, HeroesFbUserVo>
    {
        [UnityEngine.SerializeField]
        private tk2dUIToggleControl _tk2dUIToggleControl;

        [UnityEngine.SerializeField]
        private DisableableButton _disableableButton;

        private List<HeroesFbUserVo> _usersData;

        private bool HasSelectedItem
        {
            get
            {
                foreach (var item in Items)
                {
                    if (item.IsSelected)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public List<HeroesFbUserVo> SelectedItemsData
        {
            get
            {
                var selectedItems = new List<HeroesFbUserVo>();
                foreach (var item in Items)
                {
                    if (item.IsSelected)
                    {
                        selectedItems.Add(item);
                    }
                }
                return selectedItems;
            }
        }

        public string SelectedItemsNames
        {
            get
            {
                var selectedItemsNames = string.Empty;
                foreach (var item in SelectedItemsData)
                {
                    // Each name is followed by a space, so the result ends with a space, and it is
                    // empty when nothing is selected.
                    selectedItemsNames += item.Name + " ";
                }
                return selectedItemsNames;
            }
        }

        public List<string> SelectedItemIds
        {
            get
            {
                var selectedFriendsIds = new List<string>();
                foreach (var item in Items)
                {
                    if (item.IsSelected)
                    {
                        selectedFriendsIds.Add(item.Id);
                    }
                }

                return selectedFriendsIds;
            }
        }

        public void UpdateList()
        {
            // Once set, _isUpdated stays true, and every later InitializeList also calls
            // UpdateListByItemId.
            _isUpdated = true;
            
            // Selected users are removed from the copy and deselected, then the list is rebuilt
            // from the rest; for example, five friends with two selected leave three rows, none of
            // them checked.
            foreach (var item in SelectedItemsData)
            {
                _usersData.Remove(item);
                item.IsSelected = false;
            }
            _tk2dUIToggleControl.IsOn = false;
            _disableableButton.SetEnabled(false);
            InitializeList(_usersData);
        }

        private bool _isUpdated;

        public override void InitializeList(List<HeroesFbUserVo> data)
        {
            // Copying the input means that removals in UpdateList do not change the caller's list.
            _usersData = new List<HeroesFbUserVo>(data);
            base.InitializeList(_usersData);

            // The select-all toggle is disabled when there are no rows.
            _tk2dUIToggleControl.enabled = Items.Count != 0;
            if (_isUpdated)
                UpdateListByItemId();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            TakeOffSelection();
            _tk2dUIToggleControl.OnSimpleClick += Tk2dUiToggleControlOnSimpleClick;
        }

        protected override void OnDisable()
        {
            _tk2dUIToggleControl.OnSimpleClick -= Tk2dUiToggleControlOnSimpleClick;
        }

        private void Tk2dUiToggleControlOnSimpleClick()
        {
            SelectItems(_tk2dUIToggleControl.IsOn);
        }

        /// <summary>
        /// Unchecking any item clears select-all at once. Checking one turns select-all on only
        /// after a scan finds every item selected.
        /// </summary>
        private void OnCheckItemAction(bool isOn)
        {
            _disableableButton.SetEnabled(HasSelectedItem);

            if (!isOn)
            {
                _tk2dUIToggleControl.IsOn = false;
                return;
            }
            foreach (var item in Items)
            {
                if (item.IsSelected == false)
                {
                    return;
                }
            }

            _tk2dUIToggleControl.IsOn = true;
        }

        public void TakeOffSelection()
        {
            _tk2dUIToggleControl.IsOn = false;
            _disableableButton.SetEnabled(false);
            SelectItems(false);
        }

        private void SelectItems(bool isAll)
        {
            foreach (var item in Items)
            {
                item.IsSelected = isAll;
            }
            // Items only hold data, so after IsSelected changes, the active and pooled rows reread
            // it to show the new checkbox states.
            RefreshDataInList();
        }

        protected override SendGiftFriendItem CreateItemInstance()
        {
            var item = Instantiate(ItemPrefab);
            item.OnCheckItemAction += OnCheckItemAction;
            return item;
        }

        public void FilterOn(Func<HeroesFbUserVo, bool> match)
        {
            var filteredItems = new List<HeroesFbUserVo>();
            // Filtering starts from the full _usersData each time, not from the rows currently
            // shown, and a null match keeps everyone. Selection flags on hidden users are kept,
            // while the send button follows only the rows shown.
            for (int i = 0; i < _usersData.Count; i++)
            {
                var item = _usersData[i];
                if (match == null || match(item))
                {
                    filteredItems.Add(item);
                }
            }
            _tk2dUIToggleControl.IsOn = false;
            base.InitializeList(filteredItems);

            _tk2dUIToggleControl.enabled = Items.Count != 0;
            _disableableButton.SetEnabled(HasSelectedItem);
        }

        private void RefreshDataInList()
        {
            for (int i = 0; i < _unusedContentItems.Count; i++)
            {
                _unusedContentItems[i].RefreshData();
            }

            for (int i = 0; i < _cachedContentItems.Count; i++)
            {
                _cachedContentItems[i].RefreshData();
            }
        }
    }
}
