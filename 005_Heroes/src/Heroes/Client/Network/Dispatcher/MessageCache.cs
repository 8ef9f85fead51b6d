using System;
using System.Collections.Generic;
using Indigo.Network.Shared;

namespace Heroes.Client.Network.Dispatcher
{
	/// <summary>
	/// Maps a message's Event number to its CLR type so incoming events can be turned into typed
	/// messages.
	/// </summary>
	class MessageCache : IMessageCache
	{
		private readonly Dictionary<Int32, Type> _messagesDictionary;

		public MessageCache()
		{
			_messagesDictionary = new Dictionary<int, Type>();
		}

        /// <summary>
        /// First registration for an Event wins; a later type with the same Event is silently
        /// ignored.
        /// </summary>
        public void Register<TMessage>()
			where TMessage : IMessage, new()
		{
			var message = new TMessage();
			if (!_messagesDictionary.ContainsKey(message.Event))
                _messagesDictionary.Add(message.Event, typeof(TMessage));
		}

        public Type GetTypeFor(Int32 @event)
		{
			if (_messagesDictionary.ContainsKey(@event))
                return _messagesDictionary[@event];
			// Unregistered events yield null rather than throwing.
			return null;
		}

	}
}
