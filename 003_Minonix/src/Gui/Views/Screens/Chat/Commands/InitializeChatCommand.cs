/*
 * Connects the chat client and joins chat for the current character, keeping the command alive
 * across the async steps with Retain. The path is OpenConnection, then JoinChat, then a rejoin of
 * clan chat if the clan model says the user was in it. A close or failure before the connection
 * opens ends the command. Every success or failure path ends with Release.
 */
using Minonix.Client.Core;
using Minonix.Client.Common.Models;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Network.Chat;
using strange.extensions.command.impl;

namespace Gui.Views.Screens.Chat.Commands
{
	public sealed class InitializeChatCommand : Command
	{

		[Inject][UsedImplicitly] public IApp App { get; private set; }
		[Inject][UsedImplicitly] public IChatClient ChatClient { get; private set; }
		[Inject][UsedImplicitly] public IClanModel ClanModel { get; private set; }
		[Inject][UsedImplicitly] public Core.Services.IChatService ChatService { get; private set; }

		public override void Execute()
		{
			Retain();
			// An active client needs no new connection, so the retained command is released at once.
			if (ChatClient.Active)
			{
				Release();
				return;
			}

			// OnClosed and OnFail share one handler. Both handlers detach all three events, so a
			// later close after success cannot release twice.
			ChatClient.OnSuccess += OnOpenConnectionSuccess;
			ChatClient.OnClosed += OnOpenConnectionFail;
			ChatClient.OnFail += OnOpenConnectionFail;
			ChatClient.OpenConnection(App.Endpoints.Chat);
		}

		private void OnJoinChatSuccess(JoinChatSuccess joinChatSuccess)
		{
			LogService.Log(this, LogType.Chat, "Joined to global chat.");
			// The command is released before the clan chat is rejoined.
			Release();
			ReenterToChat();
		}

		private void ReenterToChat()
		{
			// The flag is cleared before EnterClanChat, so only a flag set before the reconnect
			// causes a rejoin.
			if (ClanModel.InClanChatNow)
			{
				ClanModel.InClanChatNow = false;
				ChatService.EnterClanChat();
			}
		}

		private void OnJoinChatFail(JoinChatFail joinChatFail)
		{
			LogService.Warning(this, LogType.Chat, "Couldn't join to global chat: {0}", joinChatFail.Reason);
			Release();
		}

		private void OnOpenConnectionFail()
		{
			ChatClient.OnSuccess -= OnOpenConnectionSuccess;
			ChatClient.OnClosed -= OnOpenConnectionFail;
			ChatClient.OnFail -= OnOpenConnectionFail;
			LogService.Warning(this, LogType.Chat, "Couldn't open chat connection.");
			Release();
		}

		private void OnOpenConnectionSuccess()
		{
			ChatClient.OnSuccess -= OnOpenConnectionSuccess;
			ChatClient.OnClosed -= OnOpenConnectionFail;
			ChatClient.OnFail -= OnOpenConnectionFail;
			LogService.Log(this, LogType.Chat, "Chat connection opened.");
			ChatClient.JoinChat(App.UserData.CharacterId, OnJoinChatSuccess, OnJoinChatFail);
		}
	}
}
