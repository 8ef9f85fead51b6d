/*
 * Scrollable, pooled list of invitable friends with a select-all toggle and a send button that is
 * enabled only while at least one visible entry is selected. Selection is stored on the
 * IInvitableUserVo objects themselves. The pooled AskFriendItem widgets report checkbox changes
 * through OnCheckItemAction and are redrawn by RefreshDataInList after bulk changes. _usersData
 * keeps the full unfiltered set: FilterOn rebuilds the visible Items from it, and UpdateList
 * removes the currently selected users from it after a request has been sent.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Client.SocialNetwork.Data.Models;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.AskFriendsPopup {
    public class AskFriendsList : BaseScrollViewWithPool<AskFriendItem, IInvitableUserVo>
    {
        /// <summary>
        /// Select-all toggle; it is disabled whenever the visible list is empty.
        /// </summary>
        [SerializeField]
        private tk2dUIToggleControl _tk2dUIToggleControl;
        [SerializeField]
        private Core.tk2d.DisableableButton _disableableButton;

        /// <summary>
        /// Full copy of the users passed to InitializeList; FilterOn filters this list, not the
        /// visible Items.
        /// </summary>
        private List<IInvitableUserVo> _usersData;
        /// <summary>
        /// Set once UpdateList has run; from then on every InitializeList call also calls
        /// UpdateListByItemId.
        /// </summary>
        private bool _isUpdated;

        /// <summary>
        /// Example: with users A, B and C, and A and C selected, A and C are deselected and
        /// removed, the list is rebuilt with only B, and the toggle and button are turned off.
        /// InitializeList must have run first, because _usersData is null until then.
        /// </summary>
        public void UpdateList()
        {
            _isUpdated = true;
            foreach (var vo in SelectedItemsData)
            {
                _usersData.Remove(vo);
                vo.IsSelected = false;
            }

            _tk2dUIToggleControl.IsOn = false;
            _disableableButton.SetEnabled(false);
            InitializeList(_usersData);
        }

        public override void InitializeList(List<IInvitableUserVo> data)
        {
            // Copies the input, so later removals don't alter the caller's list.
            _usersData = new List<IInvitableUserVo>(data);
            base.InitializeList(_usersData);
            _tk2dUIToggleControl.enabled = (Items.Count != 0);

            if (_isUpdated)
            {
                UpdateListByItemId();
            }
        }

        /// <summary>
        /// Clears every selection each time the list is enabled, so a reopened popup starts with
        /// nothing chosen.
        /// </summary>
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
        /// Called by an item after its checkbox changes. Unchecking clears the select-all toggle.
        /// Checking turns the toggle on only if every visible item is now selected, for example
        /// when the last of three items is checked.
        /// </summary>
        private void OnCheckItemAction(bool isOn)
        {
            _disableableButton.SetEnabled(HasSelectedItem);

            if (!isOn)
            {
                _tk2dUIToggleControl.IsOn = false;
            } else
            {
                foreach (var vo in Items)
                {
                    if (!vo.IsSelected)
                    {
                        return;
                    }
                }
                _tk2dUIToggleControl.IsOn = true;
            }
        }

        [PublicAPI]
        public void TakeOffSelection()
        {
            _tk2dUIToggleControl.IsOn = false;
            _disableableButton.SetEnabled(false);
            SelectItems(false);
        }

        /// <summary>
        /// Writes the selection to the data objects, then redraws the pooled widgets so their
        /// checkboxes match.
        /// </summary>
        private void SelectItems(bool isAll)
        {
            foreach (var vo in Items)
            {
                vo.IsSelected = isAll;
            }

            RefreshDataInList();
        }

        protected override AskFriendItem CreateItemInstance()
        {
            // Each new instance reports its checkbox changes back here; the subscription is made
            // once, at creation.
            var instance = Instantiate(ItemPrefab);
            instance.OnCheckItemAction += OnCheckItemAction;
            return instance;
        }

        /// <summary>
        /// A null match keeps every user. Filtering goes through base.InitializeList, so _usersData
        /// stays the full set. Hidden users keep their selection flag, but HasSelectedItem and the
        /// Selected properties read only the visible Items.
        /// </summary>
        [PublicAPI]
        public void FilterOn(Func<IInvitableUserVo, bool> match)
        {
            var list = new List<IInvitableUserVo>();

            for (int i = 0; i < _usersData.Count; i++)
            {
                var uservo = _usersData[i];

                if (match != null && !match(uservo))
                {
                    continue;
                }

                list.Add(uservo);
            }

            _tk2dUIToggleControl.IsOn = false;
            base.InitializeList(list);
            _tk2dUIToggleControl.enabled = (Items.Count != 0);
            _disableableButton.SetEnabled(HasSelectedItem);
        }

        private void RefreshDataInList()
        {
            // Refreshes both of the base pool's widget lists, so no widget keeps showing an old
            // checkbox state.
            for (var i = 0; i < _unusedContentItems.Count; i++)
            {
                var scrollViewItem = _unusedContentItems[i];
                scrollViewItem.RefreshData();
            }

            for (var i = 0; i < _cachedContentItems.Count; i++)
            {
                var scrollViewItem = _cachedContentItems[i];
                scrollViewItem.RefreshData();
            }
        }

        private bool HasSelectedItem
        {
            get
            {
                foreach (var friendVo in Items)
                {
                    if (friendVo.IsSelected)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        [PublicAPI]
        public List<IInvitableUserVo> SelectedItemsData
        {
            get
            {
                var list = new List<IInvitableUserVo>();

                foreach (var friendVo in Items)
                {
                    if (friendVo.IsSelected)
                    {
                        list.Add(friendVo);
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// Names joined by single spaces with a trailing space, e.g. "Ann Bob "; empty when nothing
        /// is selected.
        /// </summary>
        [PublicAPI]
        public string SelectedItemsNames
        {
            get
            {
                var resultString = string.Empty;

                foreach (var userVo in SelectedItemsData)
                {
                    resultString += userVo.Name + " ";
                }

                return resultString;
            }
        }

        /// <summary>
        /// Ids of the selected visible users, in list order; the popup sends these as request
        /// recipients.
        /// </summary>
        [PublicAPI]
        public List<string> SelectedItemIds
        {
            get
            {
                var list = new List<string>();

                foreach (var friendVo in Items)
                {
                    if (friendVo.IsSelected)
                    {
                        list.Add(friendVo.Id);
                    }
                }

                return list;
            }
        }
    }
}
