/*
 * Connects the chat view to the chat service, the chat client's session events and the view
 * manager. OnRegister subscribes to all of these and then runs OnInit for tab 0. OnInit either
 * shows the no-internet state and asks for chat initialization, loads a room, or only moves the
 * tab selection. The chat type stored by a room change is reused by later sends and incoming
 * messages. The view is disabled while a send or reload is running. Opening any other view closes
 * the chat.
 */
using Minonix.Client.Gui.Services;
using Core.Services;
using static Core.Services.Chat.ChatSignals;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Shared;
using strange.extensions.mediation.impl;
using ChatType = Gui.Views.Screens.Chat.Domain.ChatType;

namespace Gui.Views.Screens.Chat
{
	public sealed class ChatMediator : Mediator
	{
		#region fields

		private ChatType _currentChatType;

		#endregion

		#region Injections

		[Inject]
		[UsedImplicitly]
		public ChatView View { get; private set; }

		[Inject]
		[UsedImplicitly]
		public IChatService ChatService { get; private set; }

		[Inject]
		[UsedImplicitly]
		public MessageRecievedSignal MessageRecievedSignal { get; private set; }

		[Inject]
		[UsedImplicitly]
		public IViewManager ViewManager { get; private set; }

		[Inject]
        [UsedImplicitly]
        public InitializeChatSignal InitializeChatSignal { get; private set; }

		#endregion

		#region Fields

		/// <summary>
		/// Reads -1 (no tab selected) as 0, so callers always get a usable tab index.
		/// </summary>
		private int TabSectedIndex
		{
			get { return View.TabsButtonGroup.SelectedIndex == -1 ? 0 : View.TabsButtonGroup.SelectedIndex; }

			set { View.TabsButtonGroup.SelectedIndex = value; }
		}

		#endregion

		#region Methods

		public override void OnRegister()
		{
			// A failed session is handled the same as a closed one: both only show the no-internet
			// object.
			Network.Chat.ChatClient.Instance.OnSuccess += OnSessionOpened;
			Network.Chat.ChatClient.Instance.OnClosed += OnSessionClosed;
			Network.Chat.ChatClient.Instance.OnFail += OnSessionClosed;

			ViewManager.OnAddView += OnOpenPopup;

			View.SendMessageSignal.AddListener(OnSendMessage);
			View.ChangeChatRoomSignal.AddListener(OnChangeChatRoom);
			View.InitSignal.AddListener(OnInit);
			MessageRecievedSignal.AddListener(OnMessageRecieved);

			OnInit(0);
		}

		public override void OnRemove()
		{
            Network.Chat.ChatClient.Instance.OnSuccess -= OnSessionOpened;
            Network.Chat.ChatClient.Instance.OnClosed -= OnSessionClosed;
            Network.Chat.ChatClient.Instance.OnFail -= OnSessionClosed;

            View.SendMessageSignal.RemoveListener(OnSendMessage);
			View.ChangeChatRoomSignal.RemoveListener(OnChangeChatRoom);
			ViewManager.OnAddView -= OnOpenPopup;
			MessageRecievedSignal.RemoveListener(OnMessageRecieved);
		}

        private void OnInit(int selectedIndex)
	    {
            // Without an active client, the view stays enabled but shows the no-internet object;
            // OnSessionOpened calls back in here once a session is up.
            if (!Network.Chat.ChatClient.Instance.Active)
            {
                View.SetEnable(true);
                View.NoInternetGameObject.SetActive(true);
                InitializeChatSignal.Dispatch();
            }
            else if (TabSectedIndex == selectedIndex)
            {
                // Tab 0 maps to chat type value 1 and any other index to value 2. For example,
                // OnInit(1) with tab 1 already selected loads the room for value 2.
                OnChangeChatRoom((ChatType)(selectedIndex == 0 ? 1 : 2));
            }
            else
            {
                // Only the selection changes in this branch; no room messages are loaded here.
                TabSectedIndex = selectedIndex;
            }
        }

		private void OnOpenPopup(string s, IValueObject valueObject, ViewLayer arg3)
		{
			// Acts only while the chat is shown, and closes it by simulating a press of its close
			// button rather than deactivating it directly.
			if (View.gameObject.activeSelf)
			{
				View.CloseBtn.SimulateClick();
			}
		}

		private void OnSendMessage(ObjectId? id, string message)
		{
			// Input stays disabled until the service calls OnSendMessageSuccess; the message goes
			// to the room stored by the last OnChangeChatRoom.
			View.SetEnable(false);
			ChatService.SendMessage(_currentChatType, id, message, OnSendMessageSuccess);
		}

		private void OnSendMessageSuccess()
		{
			View.SetEnable(true);
		}

		private void OnChangeChatRoom(ChatType chatType)
		{
			View.SetEnable(false);
			_currentChatType = chatType;
			View.ApplyMessages(chatType, ChatService.GetMessages(chatType));
			View.SetEnable(true);
		}

		private void OnMessageRecieved(ChatMessage chatMessage)
		{
			if (chatMessage.RecipientId == null)
			{
				View.ApplyMessages(ChatType.Clan, ChatService.GetMessages(_currentChatType));
			}
			else
			{
				View.ApplyMessages(ChatType.Private, ChatService.GetMessages(_currentChatType));
			}

		    View.SetEnable(true);
		}

	    private void OnSessionOpened()
	    {
            View.NoInternetGameObject.SetActive(false);
	        // Writing the index back turns an unselected (-1) group into tab 0 before OnInit
	        // compares against it.
	        TabSectedIndex = TabSectedIndex;
	        OnInit(TabSectedIndex);
	    }

        private void OnSessionClosed()
	    {
            View.NoInternetGameObject.SetActive(true);
        }

        #endregion
    }

}
