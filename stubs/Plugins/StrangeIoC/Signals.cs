// Stand-in for StrangeIoC's signals, written from the program's calls: Signal with 0 to 3 arguments,
// AddListener (each listener once), AddOnce, RemoveListener, Dispatch.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
	/// <summary>Keeps the listeners of a signal; commands bound to the signal hear every dispatch after them.</summary>
	public abstract class BaseSignal
	{
		private readonly List<Delegate> _listeners = new List<Delegate>();
		private readonly List<Delegate> _once = new List<Delegate>();

		/// <summary>Called with the arguments after the listeners, by the command binders that bound this signal.</summary>
		internal Action<BaseSignal, object[]> CommandHooks;

		/// <summary>The declared argument types, in order.</summary>
		internal Type[] ArgTypes
		{
			get
			{
				for (var t = GetType(); t != null; t = t.BaseType)
				{
					if (t.IsGenericType && t.Namespace == typeof(BaseSignal).Namespace)
					{
						return t.GetGenericArguments();
					}
				}
				return Type.EmptyTypes;
			}
		}

		protected void Add(Delegate listener, bool once)
		{
			if (listener == null || _listeners.Contains(listener))
			{
				return;
			}
			_listeners.Add(listener);
			if (once)
			{
				_once.Add(listener);
			}
		}

		protected void Remove(Delegate listener)
		{
			_listeners.Remove(listener);
			_once.Remove(listener);
		}

		protected void Raise(Action<Delegate> invoke, params object[] args)
		{
			var listeners = _listeners.ToArray();
			foreach (var once in _once)
			{
				_listeners.Remove(once);
			}
			_once.Clear();
			foreach (var listener in listeners)
			{
				invoke(listener);
			}
			if (CommandHooks != null)
			{
				CommandHooks(this, args);
			}
		}
	}

	public class Signal : BaseSignal
	{
		public void AddListener(Action callback) { Add(callback, false); }
		public void AddOnce(Action callback) { Add(callback, true); }
		public void RemoveListener(Action callback) { Remove(callback); }
		public void Dispatch() { Raise(l => ((Action)l)()); }
	}

	public class Signal<T> : BaseSignal
	{
		public void AddListener(Action<T> callback) { Add(callback, false); }
		public void AddOnce(Action<T> callback) { Add(callback, true); }
		public void RemoveListener(Action<T> callback) { Remove(callback); }
		public void Dispatch(T type1) { Raise(l => ((Action<T>)l)(type1), type1); }
	}

	public class Signal<T, U> : BaseSignal
	{
		public void AddListener(Action<T, U> callback) { Add(callback, false); }
		public void AddOnce(Action<T, U> callback) { Add(callback, true); }
		public void RemoveListener(Action<T, U> callback) { Remove(callback); }
		public void Dispatch(T type1, U type2) { Raise(l => ((Action<T, U>)l)(type1, type2), type1, type2); }
	}

	public class Signal<T, U, V> : BaseSignal
	{
		public void AddListener(Action<T, U, V> callback) { Add(callback, false); }
		public void AddOnce(Action<T, U, V> callback) { Add(callback, true); }
		public void RemoveListener(Action<T, U, V> callback) { Remove(callback); }
		public void Dispatch(T type1, U type2, V type3) { Raise(l => ((Action<T, U, V>)l)(type1, type2, type3), type1, type2, type3); }
	}
}
