/*
 * Groups the chat signals: MessageRecievedSignal carries a protocol ChatMessage, and the other two
 * carry no payload.
 */
using Motor.Protocol.Messages;
using strange.extensions.signal.impl;

namespace Core.Services.Chat
{
  public sealed class ChatSignals
  {
    public sealed class InitializeChatSignal : Signal { }

    public sealed class OpenChatSignal : Signal { }

    public sealed class MessageRecievedSignal : Signal<ChatMessage> { }
  }
}
