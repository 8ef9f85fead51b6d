/*
 * The clan-room tab of the chat screen. It shows the message list and a details popup for a
 * clicked message, which lets the user pick that sender as a private recipient. The chosen id sits
 * in SenderId, which ChatView reads when sending. It is cleared on Initialize and when editing
 * ends with an empty field. The popup is created on the first click and reused after that, and it
 * hides on scroll, on input focus, on end of edit and on disable.
 */
using Minonix.Client.Common;
using Gui.Views.Screens.Chat.Domain;
using JetBrains.Annotations;
using Motor.Shared;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Gui.Views.Screens.Chat
{
	public class ClanChatView : MonoBehaviour, IChatView
	{
		public ObjectId? SenderId { get; set; }

		private ChatUserDetails _chatUserDetailsPrefab;
		private ChatUserDetails _chatUserDetailsItem;

		[SerializeField][UsedImplicitly] private ChatView _chatView;
		[SerializeField][UsedImplicitly] private ChatMessagesList _messagesList;

		private EventTrigger.Entry _inputSelectTrigger;

		public void Awake() {
			_chatUserDetailsPrefab = HeroesAssetManager.Instance.GetAsset<ChatUserDetails>(
				"DefaultResources/Prefabs/UI/ChatUserDetails.prefab");
		}

		public void Start() {
			// Adds an EventTrigger to the input field so that selecting the field hides the popup.
			// The entry is kept so OnDestroy can detach its listener.
			var trigger = _chatView.InputField.gameObject.AddComponent<EventTrigger>();
			_inputSelectTrigger = new EventTrigger.Entry
			{
				eventID = EventTriggerType.Select
			};
			_inputSelectTrigger.callback.AddListener(InputSelectedHandler);
			trigger.triggers.Add(_inputSelectTrigger);
		}

		public void Initialize(System.Collections.Generic.List<ChatMessage> messages) {
			// Resets to room messages and shows the send area, which PrivateChatView hides.
			SenderId = null;
			_messagesList.InitializeList(messages);
			_chatView.SendMessageGameObject.SetActive(true);
		}

		private void OnEnable() {
			_messagesList.ItemClicked += MessagesListOnItemClicked;
			_messagesList.OnScroll += HideUserDetails;
			_chatView.InputField.onEndEdit.AddListener(OnFinishInput);
		}

		private void InputSelectedHandler(BaseEventData eventData) {
			HideUserDetails();
		}
		
		private void OnDisable() {
			_messagesList.ItemClicked -= MessagesListOnItemClicked;
			_messagesList.OnScroll -= HideUserDetails;
			_chatView.InputField.onEndEdit.RemoveListener(OnFinishInput);
			HideUserDetails();
		}

		private void OnFinishInput(string s)
		{
			HideUserDetails();
			if (s.Length == 0) {
				SenderId = null;
			}
		}

		private void MessagesListOnItemClicked(ChatMessageView chatMessageView) {
			// The first click creates the popup and subscribes to its signal once. Later clicks
			// only re-show it and move it, so the listener is never added twice.
			if (_chatUserDetailsItem == null) {
				_chatUserDetailsItem = Instantiate(_chatUserDetailsPrefab);

				_chatUserDetailsItem.transform.parent = chatMessageView.Transform;
				// The popup is parented to the clicked message and placed at its DetailsPoint x
				// and y in world space, with z set to -60.
				_chatUserDetailsItem.transform.position = new Vector3(
					chatMessageView.DetailsPoint.x,
					chatMessageView.DetailsPoint.y,
					-60);

				_chatUserDetailsItem.StartEnterPrivateMessageSignal.AddListener(StartEnterPrivateMessageHandler);
			} else {
				_chatUserDetailsItem.gameObject.SetActive(true);

				_chatUserDetailsItem.transform.parent = chatMessageView.Transform;
				_chatUserDetailsItem.transform.position = new Vector3(
					chatMessageView.DetailsPoint.x,
					chatMessageView.DetailsPoint.y,
					-60);
			}

			_chatUserDetailsItem.ChatMessage = chatMessageView.ChatMessage;
		}

		private void StartEnterPrivateMessageHandler(ChatMessage message) {
			// The next send from ChatView goes privately to this sender, and the input is focused
			// so the user can type at once.
			SenderId = message.SenderId;
			HideUserDetails();
			_chatView.InputField.ActivateInputField();
		}

		private void HideUserDetails() {
			if (_chatUserDetailsItem != null) {
				_chatUserDetailsItem.gameObject.SetActive(false);
			}
		}

		private void OnDestroy() {
			// The entry is null if Start never ran, so the check avoids a call on null.
			if (_inputSelectTrigger != null) {
				_inputSelectTrigger.callback.RemoveListener(InputSelectedHandler);
			}
		}
	}
}
