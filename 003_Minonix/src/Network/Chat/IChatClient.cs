/*
 * Chat connection contract: it opens a connection to a URI and reports success, closing or failure
 * through settable callbacks, and it covers joining chat as a character, entering or leaving clan
 * chat and sending messages to a room, with each request reporting through its own success and
 * fail callbacks.
 */
using System;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;

namespace Network.Chat {
    public interface IChatClient {
        bool Active { get; }

        Action OnSuccess { get; set; }
        Action OnClosed { get; set; }
        Action OnFail { get; set; }

        void OpenConnection( Uri uri );

        void JoinChat( ObjectId characterId,
            Action<JoinChatSuccess> success,
            Action<JoinChatFail> fail );

        void EnterClanChat( Action<EnterClanChatSuccess> success, Action<EnterClanChatFail> fail );

        void LeaveClanChat( Action<LeaveClanChatSuccess> success, Action<LeaveClanChatFail> fail );

        void SendChatMessage( ChatRoom chatRoom,
            string body,
            Action<SendChatMessageSuccess> success,
            Action<SendChatMessageFail> fail );

        /// <summary>
        /// This overload adds a nullable character id alongside the room and body.
        /// </summary>
        void SendChatMessage( ChatRoom chatRoom,
            ObjectId? characterId,
            string body,
            Action<SendChatMessageSuccess> success,
            Action<SendChatMessageFail> fail );
    }
}
