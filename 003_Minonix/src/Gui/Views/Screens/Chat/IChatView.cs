/*
 * Contract for a chat view: a settable nullable sender id, filled from a list of chat messages.
 */
using Gui.Views.Screens.Chat.Domain;
using Motor.Shared;
using System.Collections.Generic;

namespace Gui.Views.Screens.Chat {
    public interface IChatView {
        ObjectId? SenderId { get; set; }

        void Initialize(List<ChatMessage> messages);
    }
}
