/*
 * The chat screen's root view. It owns the shared input field, send button and tabs, and sends
 * messages to whichever tab view is current: the clan view by default, or the private view for any
 * tab index other than 0. Awake sets the clan view as current. Each OnEnable subscribes the button
 * and tabs, disables sending and dispatches InitSignal with the selected tab index. Sending
 * dispatches the current view's SenderId with the text, so a null id goes to the room and a set id
 * goes to one recipient.
 */
using System.Collections.Generic;
using Minonix.Client.Common;
using Minonix.Client.Gui.Core.tk2d;
using Gui.Views.Screens.Chat.Domain;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Shared;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Gui.Views.Screens.Chat
{
	public sealed class ChatView : View
	{
		public GameObject NoInternetGameObject {
			get { return _noInternetGameObject; }
		}

		/// <summary>
		/// Set in Awake, so it is never null when OnEnable, ApplyMessages or OnSendMessage run.
		/// </summary>
		private IChatView _currentChatView;
		
		private readonly Signal<int> _initSignal = new Signal<int>();
		public Signal<int> InitSignal
		{
			get { return _initSignal; }
		}

		[SerializeField][UsedImplicitlyAttribute] private ClanChatView _clanChatView;
		[SerializeField][UsedImplicitlyAttribute] private PrivateChatView _privateChatView;

		[SerializeField][UsedImplicitlyAttribute] private InputField _inputField;
		[SerializeField][UsedImplicitlyAttribute] private DisableableButton _sendButton;
		[SerializeField][UsedImplicitlyAttribute] private tk2dUIToggleButtonGroup _tabsButtonGroup;
		
		[SerializeField][UsedImplicitlyAttribute] private GameObject _sendMessageGameObject;
		public GameObject SendMessageGameObject {
			get { return _sendMessageGameObject; }
		}

		[SerializeField][UsedImplicitlyAttribute] private tk2dUIItem _closeBtn;
		[SerializeField][UsedImplicitlyAttribute] private GameObject _noInternetGameObject;

		[SerializeField] private Canvas _inputFieldCanvas;

		public tk2dUIToggleButtonGroup TabsButtonGroup {
			get { return _tabsButtonGroup; }
		}

		private readonly Signal<System.Nullable<ObjectId>, string> _sendMessageSignal = 
			new Signal<System.Nullable<ObjectId>, string>();

		public Signal<System.Nullable<ObjectId>, string> SendMessageSignal {
			get { return _sendMessageSignal; }
		}

		private readonly Signal<ChatType> _changeChatRoomSignal = new Signal<ChatType>();

		public Signal<ChatType> ChangeChatRoomSignal {
			get { return _changeChatRoomSignal; }
		}

		public InputField InputField {
			get { return _inputField; }
		}

		public tk2dUIItem CloseBtn {
			get { return _closeBtn; }
		}

		internal DisableableButton SendButton {
			get { return _sendButton; }
		}

		/// <summary>
		/// The chatType argument is not read. The messages go to whichever tab view is current now.
		/// </summary>
		public void ApplyMessages(ChatType chatType, List<Domain.ChatMessage> messages) {
			NoInternetGameObject.SetActive(false);
			_currentChatView.Initialize(messages);
		}

		/// <summary>
		/// The flag is inverted: true disables tab switching and false enables it again.
		/// </summary>
		public void SetEnable(bool enable) {
			_tabsButtonGroup.enabled = !enable;
		}

		protected override void Start()
		{
			base.Start();

			// Limits typed input to 150 characters.
			_inputField.characterLimit = 150;

			_inputField.onEndEdit.AddListener(OnEndEdit);
		}

		protected override void Awake()
		{
			base.Awake();

			_currentChatView = _clanChatView;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			_inputField.onEndEdit.RemoveListener(OnEndEdit);
			// The canvas camera is cleared on disable and on destroy, and restored in OnEnable
			// only if a tk2dCamera instance exists.
			_inputFieldCanvas.worldCamera = null;
		}

		private void OnEnable()
		{
			if (tk2dCamera.Instance != null)
			{
				_inputFieldCanvas.worldCamera = tk2dCamera.Instance.ScreenCamera;
			}
			_sendButton.UiItem.OnClick += OnSendMessage;
			_tabsButtonGroup.OnChange += OnTabChanged;
			// Sending stays off until OnEndEdit sees text, so an enable never starts with a live
			// button.
			_sendButton.SetEnabled(false);
			_initSignal.Dispatch(_tabsButtonGroup.SelectedIndex);
		}

		private void OnDisable()
		{
			_sendButton.UiItem.OnClick -= OnSendMessage;
			_tabsButtonGroup.OnChange -= OnTabChanged;
			_inputFieldCanvas.worldCamera = null;
		}

		private void OnEndEdit(string s)
		{
			// Enables the button only when editing ended with at least one character.
			_sendButton.SetEnabled(s.Length > 0);
		}

		private void OnSendMessage()
		{
			// An empty field sends nothing and leaves the button state unchanged.
			if (string.IsNullOrEmpty(_inputField.text))
			{
				return;
			}

			_sendMessageSignal.Dispatch(_currentChatView.SenderId, _inputField.text);
			_inputField.text = string.Empty;
			_sendButton.SetEnabled(false);
		}

		private void OnTabChanged(tk2dUIToggleButtonGroup buttonGroup)
		{
			// Tab 0 selects the clan view and any other index selects the private view. The signal
			// reports the matching ChatType.
			_currentChatView = buttonGroup.SelectedIndex == 0 ? _clanChatView : _privateChatView as IChatView;
			_changeChatRoomSignal.Dispatch(buttonGroup.SelectedIndex == 0 ? ChatType.Clan : ChatType.Private);
		}
	}
}
