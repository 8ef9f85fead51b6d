/*
 * The private-messages tab of the chat screen. The send area stays hidden until a message is
 * clicked. That click sets SenderId to the message's sender, and ChatView uses it as the
 * recipient. Ending an edit with empty text clears the recipient and hides the send area again.
 * After a send, the area is hidden and ChangeChatRoomSignal is dispatched again with
 * ChatType.Private.
 */
using System.Collections.Generic;
using Gui.Views.Screens.Chat.Domain;
using JetBrains.Annotations;
using Motor.Shared;
using UnityEngine;

namespace Gui.Views.Screens.Chat
{
	public class PrivateChatView : MonoBehaviour, IChatView
	{
		public ObjectId? SenderId { get; set; }

		[SerializeField][UsedImplicitly] private ChatView _chatView;
		[SerializeField][UsedImplicitly] private ChatPrivateMessagesList _privateMessagesList;

		public void Initialize(List<ChatMessage> messages) {
			SenderId = null;
			_chatView.SendMessageGameObject.SetActive(false);
			_privateMessagesList.InitializeList(messages);
		}

		private void OnEnable() {
			_privateMessagesList.ItemClicked += PrivateMessagesListOnItemClicked;
			// Listens to the same button as ChatView's OnSendMessage, so both handlers run on one
			// press.
			_chatView.SendButton.UiItem.OnClick += OnSendMessage;
			_chatView.InputField.onEndEdit.AddListener(OnFinishInput);
		}

		private void OnSendMessage() {
			_chatView.SendMessageGameObject.SetActive(false);
			_chatView.ChangeChatRoomSignal.Dispatch(ChatType.Private);
		}

		private void OnDisable() {
			_privateMessagesList.ItemClicked -= PrivateMessagesListOnItemClicked;
			_chatView.SendButton.UiItem.OnClick -= OnSendMessage;
			_chatView.InputField.onEndEdit.RemoveListener(OnFinishInput);
		}

		private void PrivateMessagesListOnItemClicked(ChatPrivateMessageView chatPrivateMessageView) {
			// Takes the id that ChatPrivateMessageView stored from its message in Initialize.
			SenderId = chatPrivateMessageView.SenderId;
			_chatView.SendMessageGameObject.SetActive(true);
			_chatView.InputField.ActivateInputField();
		}

		private void OnFinishInput(string s) {
			if (s.Length == 0) {
				SenderId = null;
				_chatView.SendMessageGameObject.SetActive(false);
			}
		}
	}
}
