using System;
using System.Collections.Generic;
using Motor.Shared;
using Gui.Views.Screens.Chat.Domain;

namespace Core.Services
{
  /// <summary>
  /// Chat messages kept in memory per chat, sending, and joining/leaving the clan chat.
  /// </summary>
  public interface IChatService
  {
    void SendMessage(ChatType chatType, ObjectId? id, string message, Action onSuccessAction);

    void EnterClanChat();

    void LeaveClanChat();

    List<Gui.Views.Screens.Chat.Domain.ChatMessage> GetMessages(ChatType chatType);
  }
}
