/*
 * Keeps the chat history for the global, clan and private channels and passes sends, clan room
 * entry and clan room exit to the injected chat client. Incoming messages arrive through the chat
 * publisher subscribed in the constructor. Each one is converted into a view message, filed by
 * recipient and room, and then announced through MessageRecievedSignal. Private messages the user
 * sends are shown at once as local copies and later swapped for the server's echo in
 * AddPrivateMessage, so the history list and the pending list must change together. Lists handed
 * out by GetMessages are the live ones this service keeps changing.
 */
using System;
using System.Collections.Generic;
using Core.Services.Chat;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.SmartLocalizationHelpers;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Gui.Views.Screens.Chat.Domain;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using Network;
using Network.Chat;
using Network.Publisher;
using strange.extensions.injector.api;
using UnityEngine;
using ChatMessage = Motor.Protocol.Messages.ChatMessage;
using LogType = Minonix.Core.Logger.LogType;

namespace Core.Services
{
  public sealed class ChatService : IChatService
  {
    [Inject]
    [UsedImplicitly]
    public IApp App { get; private set; }
    [Inject]
    [UsedImplicitly]
    public IClanModel ClanModel { get; private set; }
    [Inject]
    [UsedImplicitly]
    public IChatClient ChatClient { get; private set; }
    [Inject]
    [UsedImplicitly]
    public ChatSignals.MessageRecievedSignal MessageRecievedSignal { get; private set; }
    [Inject]
    [UsedImplicitly]
    public SendStatisticEventSignal SendStatisticEventSignal { get; private set; }

    /// <summary>
    /// One list per chat type, created up front so lookups for Global, Clan and Private never miss;
    /// no other ChatType value is a key.
    /// </summary>
    private readonly Dictionary<ChatType, List<Gui.Views.Screens.Chat.Domain.ChatMessage>> _messages;
    /// <summary>
    /// Local copies of sent private messages still waiting for their server echo; AddPrivateMessage
    /// removes each one when its echo arrives.
    /// </summary>
    private readonly List<Gui.Views.Screens.Chat.Domain.ChatMessage> _sentPrivateMessages = new List<Gui.Views.Screens.Chat.Domain.ChatMessage>();

    [Construct]
    public ChatService([Name(PublisherType.ChatPublisher)] INetworkPublisher publisher)
    {
      _messages = new Dictionary<ChatType, List<Gui.Views.Screens.Chat.Domain.ChatMessage>>
      {
        { ChatType.Global, new List<Gui.Views.Screens.Chat.Domain.ChatMessage>() },
        { ChatType.Clan, new List<Gui.Views.Screens.Chat.Domain.ChatMessage>() },
        { ChatType.Private, new List<Gui.Views.Screens.Chat.Domain.ChatMessage>() }
      };
      // Registered once at construction, so messages are collected from then on, even before any
      // view asks for them.
      publisher.Subscribe<ChatMessageReceived>(OnMessageRecieved);
    }

    public void SendMessage(ChatType chatType, ObjectId? id, string message, Action onSuccessAction)
    {
      // A non-null recipient marks a private message. Its local copy is stored right away with the
      // client clock as timestamp, so it shows before the server answers.
      if (id != null)
      {
        var localMessage = new Gui.Views.Screens.Chat.Domain.ChatMessage
        {
          Body = message,
          SenderId = App.UserData.CharacterId,
          RecipientId = id,
          Timestamp = DateTime.Now,
          IsUser = true,
          Name = LocalizedTextKey.ChatPlayerName.GetTextValueOrKeyname()
        };
        _messages[ChatType.Private].Add(localMessage);
        _sentPrivateMessages.Add(localMessage);
        SendStatisticEventSignal.Dispatch(StatisticsEventType.ClanChatSendPrivateMessage, SendStatisticEventSignal.EmptyArgs);
      }
      else
      {
        // Every message without a recipient, global as well as clan, is counted under the clan
        // statistic.
        SendStatisticEventSignal.Dispatch(StatisticsEventType.ClanChatSendClanMessage, SendStatisticEventSignal.EmptyArgs);
      }

      // Only Global maps to the global room; Clan and Private both go to the clan room, with id
      // naming the private recipient. onSuccessAction runs only on success; a failure is just
      // logged, and any local copy stays in the private list.
      ChatClient.SendChatMessage(chatType == ChatType.Global ? ChatRoom.Global : ChatRoom.Clan, id, message,
          success =>
          {
            onSuccessAction();
            Debug.Log("Chat message send success");
          },
          fail =>
          {
            Debug.Log("Chat message send fail: " + fail.Reason);
          }
        );
    }

    public void EnterClanChat()
    {
      // The membership flag is set only in the success callback, so it reflects the server's
      // answer rather than the request.
      if (ClanModel.InClanChatNow) return;
      if (ChatClient == null) return;

      ChatClient.EnterClanChat(success =>
      {
        LogService.Log(this, LogType.Chat, "Enter clan chat success.");
        ClanModel.InClanChatNow = true;
        // Clan history is cleared and rebuilt from the server's batch. Private messages in that
        // batch go through AddPrivateMessage, so they merge with entries already held instead of
        // doubling them.
        _messages[ChatType.Clan].Clear();
        if (success.Messages != null)
          foreach (var message in success.Messages)
          {
            if (message.RecipientId != null)
              AddPrivateMessage(message);
            else
              _messages[ChatType.Clan].Add(GetMessage(message));
          }
      },
        fail =>
        {
          LogService.Log(this, LogType.Chat, "Enter clan chat failed: ", fail.Reason);
        });
    }

    public void LeaveClanChat()
    {
      if (!ClanModel.InClanChatNow) return;

      ChatClient.LeaveClanChat(success =>
      {
        LogService.Log(this, LogType.Chat, "Leave clan chat success.");
        ClanModel.InClanChatNow = false;
        // Leaving drops only the clan history; private history stays.
        _messages[ChatType.Clan].Clear();
      },
        fail =>
        {
          LogService.Log(this, LogType.Chat, "Leave clan chat failed: ", fail.Reason);
        });
    }

    public List<Gui.Views.Screens.Chat.Domain.ChatMessage> GetMessages(ChatType chatType)
    {
      // Returns the stored list itself rather than a copy, so callers see later additions; an
      // unmapped chat type throws KeyNotFoundException.
      return _messages[chatType];
    }

    private void OnMessageRecieved(ChatMessageReceived response)
    {
      // The recipient is checked first: any message with a recipient is private, whatever its
      // room.
      if (response.Message.RecipientId != null)
      {
        AddPrivateMessage(response.Message);
      }
      else
      {
        switch (response.Message.Room)
        {
          case ChatRoom.Global:
            _messages[ChatType.Global].Add(GetMessage(response.Message));
            break;
          case ChatRoom.Clan:
            _messages[ChatType.Clan].Add(GetMessage(response.Message));
            break;
          default:
            // An unknown room throws before the dispatch below, so listeners are not signalled for
            // it.
            throw new ArgumentOutOfRangeException();
        }
      }
      // Dispatched after storing, so listeners that read GetMessages already find the new entry.
      MessageRecievedSignal.Dispatch(response.Message);
    }

    private Gui.Views.Screens.Chat.Domain.ChatMessage GetMessage(ChatMessage message)
    {
      // IsUser compares the sender with the current character id; own messages get the localized
      // player label, and others are named through the clan model.
      var chatMessage = new Gui.Views.Screens.Chat.Domain.ChatMessage
      {
        Body = message.Body,
        RecipientId = message.RecipientId,
        SenderId = message.SenderId,
        Timestamp = message.Timestamp,
        IsUser = message.SenderId == App.UserData.CharacterId,
      };
      if (chatMessage.IsUser)
      {
        chatMessage.Name = LocalizedTextKey.ChatPlayerName.GetTextValueOrKeyname();
      }
      else
      {
        chatMessage.Name = ClanModel.GetMemberName(message.SenderId);
      }
      return chatMessage;
    }

    /// <summary>
    /// An incoming message takes the place of the first private entry with the same text, sender
    /// and recipient that is either the same message or a not yet echoed local copy the user sent,
    /// otherwise it is appended.
    /// </summary>
    private void AddPrivateMessage(ChatMessage clanMessage)
    {
      var sendMessage = false;
      var privateMessages = _messages[ChatType.Private];
      var received = GetMessage(clanMessage);
      for(var i = 0; i < privateMessages.Count; i++)
      {
        var entry = privateMessages[i];
        // The && short-circuits, so Remove runs only when the timestamps differ; it both proves
        // the entry is a pending local copy and consumes it, so one echo replaces one copy.
        // Example: the user sends "hi" to X, storing a copy stamped with the client clock. The
        // echo carries the server time, but text and ids match, Remove returns true, and the echo
        // takes the copy's slot. The same server message delivered again matches on equal
        // timestamps instead.
        if(entry.Body == received.Body && entry.SenderId == received.SenderId && entry.RecipientId == received.RecipientId
           && (entry.Timestamp == received.Timestamp || _sentPrivateMessages.Remove(entry))) {
          privateMessages[i] = received;
          // sendMessage here means a matching entry was found and replaced.
          sendMessage = true;
          break;
        }
      }
      if(!sendMessage)
        _messages[ChatType.Private].Add(received);
    }
  }
}
