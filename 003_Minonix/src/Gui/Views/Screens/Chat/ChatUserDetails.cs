/*
 * A popup for a clicked clan-chat message. It holds the message it was opened for and, when the
 * private-chat button is pressed, raises StartEnterPrivateMessageSignal with that message.
 */
using Minonix.Utils.Logger;
using Gui.Views.Screens.Chat.Domain;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Gui.Views.Screens.Chat
{
	public class ChatUserDetails : MonoBehaviour
	{
		[SerializeField] private tk2dUIItem _hideBtn;
		[SerializeField] private tk2dUIItem _privateChatBtn;

		private ChatMessage _chatMessage;
		private readonly Signal<ChatMessage> _startEnterPrivateMessageSignal = new Signal<ChatMessage>();

		public ChatMessage ChatMessage {
			set { _chatMessage = value; }
		}

		public Signal<ChatMessage> StartEnterPrivateMessageSignal {
			get { return _startEnterPrivateMessageSignal; }
		}

		private void Start() {
			_privateChatBtn.OnClick += PrivateChatBtnOnOnClick;
		}

		private void OnDestroy() {
			_privateChatBtn.OnClick -= PrivateChatBtnOnOnClick;
		}

		/// <summary>
		/// Dispatches whatever message was set last, which is null if none was assigned.
		/// </summary>
		private void PrivateChatBtnOnOnClick() {
			StartEnterPrivateMessageSignal.Dispatch(_chatMessage);
		}
	}
}
