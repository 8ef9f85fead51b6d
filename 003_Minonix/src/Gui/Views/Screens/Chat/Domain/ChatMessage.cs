/*
 * One chat line. IsUser marks messages from the local user, and RecipientId is null when the line
 * has no single recipient.
 */
using System;
using Motor.Shared;

namespace Gui.Views.Screens.Chat.Domain
{
	public sealed class ChatMessage
	{
		public DateTime Timestamp { get; set; }
		public ObjectId SenderId { get; set; }
		public ObjectId? RecipientId { get; set; }
		public string Body { get; set; }
		public string Name { get; set; }
		public bool IsUser { get; set; }
	}
}
