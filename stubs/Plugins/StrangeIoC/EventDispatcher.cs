// Stand-in for StrangeIoC's event dispatcher, written from the program's calls: listeners by event key
// (with or without the event), Dispatch(key[, data]); keys put on the cross-context bridge also reach
// the other contexts' dispatchers.
using System.Collections.Generic;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.dispatcher.api
{
	public interface IDispatcher
	{
		void Dispatch(object eventType);
		void Dispatch(object eventType, object data);
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
	public delegate void EventCallback(IEvent payload);

	public delegate void EmptyCallback();

	public interface IEvent
	{
		object type { get; set; }
		object data { get; set; }
	}

	public interface IEventDispatcher : IDispatcher
	{
		void AddListener(object evt, EventCallback callback);
		void AddListener(object evt, EmptyCallback callback);
		void RemoveListener(object evt, EventCallback callback);
		void RemoveListener(object evt, EmptyCallback callback);
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
	public class TmEvent : IEvent
	{
		public object type { get; set; }
		public object data { get; set; }
	}

	public class EventDispatcher : IEventDispatcher
	{
		private readonly Dictionary<object, List<System.Delegate>> _listeners = new Dictionary<object, List<System.Delegate>>();

		/// <summary>Set by the context: the shared dispatcher and bridge that carry bridged keys to other contexts.</summary>
		internal CrossContextDispatcher crossContext;

		public void AddListener(object evt, EventCallback callback) { Add(evt, callback); }
		public void AddListener(object evt, EmptyCallback callback) { Add(evt, callback); }
		public void RemoveListener(object evt, EventCallback callback) { Remove(evt, callback); }
		public void RemoveListener(object evt, EmptyCallback callback) { Remove(evt, callback); }

		private void Add(object evt, System.Delegate callback)
		{
			List<System.Delegate> list;
			if (!_listeners.TryGetValue(evt, out list))
			{
				_listeners[evt] = list = new List<System.Delegate>();
			}
			if (!list.Contains(callback))
			{
				list.Add(callback);
			}
		}

		private void Remove(object evt, System.Delegate callback)
		{
			List<System.Delegate> list;
			if (_listeners.TryGetValue(evt, out list))
			{
				list.Remove(callback);
			}
		}

		public void Dispatch(object eventType) { Dispatch(eventType, null); }

		public virtual void Dispatch(object eventType, object data)
		{
			DispatchHere(eventType, data);
			if (crossContext != null && crossContext.bridge.Contains(eventType))
			{
				crossContext.Relay(eventType, data, this);
			}
		}

		internal void DispatchHere(object eventType, object data)
		{
			List<System.Delegate> list;
			if (!_listeners.TryGetValue(eventType, out list))
			{
				return;
			}
			var evt = new TmEvent { type = eventType, data = data };
			foreach (var callback in list.ToArray())
			{
				var empty = callback as EmptyCallback;
				if (empty != null)
				{
					empty();
				}
				else
				{
					((EventCallback)callback)(evt);
				}
			}
		}
	}

	/// <summary>The dispatcher every context shares; a bridged key dispatched in one context is heard here and in the others.</summary>
	public class CrossContextDispatcher : EventDispatcher
	{
		internal readonly HashSet<object> bridge = new HashSet<object>();
		internal readonly List<EventDispatcher> contexts = new List<EventDispatcher>();

		public override void Dispatch(object eventType, object data)
		{
			Relay(eventType, data, null);
		}

		internal void Relay(object eventType, object data, EventDispatcher from)
		{
			DispatchHere(eventType, data);
			foreach (var dispatcher in contexts.ToArray())
			{
				if (dispatcher != from)
				{
					dispatcher.DispatchHere(eventType, data);
				}
			}
		}
	}
}
