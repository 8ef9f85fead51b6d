/*
 * Lets the player pick friends from a filterable list and emits the selected ids through
 * SendClickAction. Typing in the input field narrows the list by a case-insensitive name match. A
 * click on the send button detaches its own handler, so only one send goes out at a time, until
 * UpdateFriends or OnCancelSend attaches it again.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Widgets;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.SendGiftPopup
{
	public class SendGiftPopup : HeroesPopup<IValueObject>
	{
		public SendGiftPopup()
		{
		}

		public event Action OnInit;

		public event Action<string[]> SendClickAction;

		[SerializeField]
		[UsedImplicitly]
		private HeroesInputField _inputField;

		[SerializeField]
		[UsedImplicitly]
		private SendGiftList _friendsList;

		[SerializeField]
		[UsedImplicitly]
		private tk2dUIItem _sendButton;

		[SerializeField]
		[UsedImplicitly]
		private GameObject _emptyListGameObject;

		/// <summary>
		/// Fills the list from the given users and scrolls back to the start. The empty-list object
		/// is shown only when no items result.
		/// </summary>
		public void InitFriends(List<HeroesFbUserVo> usersData)
		{
			this._friendsList.InitializeList(usersData);
			this._friendsList.ResetScroll();
			this._emptyListGameObject.SetActive(this._friendsList.Items.Count == 0);
		}

		/// <summary>
		/// Runs after a send. It refreshes the list, clears the filter text and re-arms the send
		/// button that ButtonOnClick disarmed.
		/// </summary>
		public void UpdateFriends()
		{
			this._friendsList.UpdateList();
			this._inputField.Text = string.Empty;
			this._sendButton.OnClick += this.ButtonOnClick;
			this._emptyListGameObject.SetActive(this._friendsList.Items.Count == 0);
		}

		public void OnCancelSend()
		{
			this._sendButton.OnClick += this.ButtonOnClick;
		}

		public void OnErrorSend()
		{
		}

		protected override void Init()
		{
			if (this.OnInit != null)
			{
				this.OnInit();
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			this._inputField.OnTextChange += this.OnFinishInput;
			this._sendButton.OnClick += this.ButtonOnClick;
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			this._inputField.OnTextChange -= this.OnFinishInput;
			this._sendButton.OnClick -= this.ButtonOnClick;
		}

		private void ButtonOnClick()
		{
			this._sendButton.OnClick -= this.ButtonOnClick;
			if (this.SendClickAction != null)
			{
				this.SendClickAction(this._friendsList.SelectedItemIds.ToArray());
			}
		}

		/// <summary>
		/// Matches substrings of lowercased names, so input 'ab' keeps an entry named 'Abc'. An
		/// empty input matches every name.
		/// </summary>
		private void OnFinishInput(string inputText)
		{
			this._friendsList.FilterOn((HeroesFbUserVo e) => e.Name.ToLower().Contains(inputText.ToLower()));
		}
	}
}
