/*
 * Keeps screens keyed by their runtime type and a history stack whose top is the current screen.
 * GoBack pops and moves to the new top, so it needs at least two entries.
 */
using System;
using Minonix.Client.Gui.Config;
using System.Collections.Generic;
using Scripts.Common;

namespace Minonix.Client.Gui.Services
{
	public class Navigator<T> where T : IScreen
	{
		public Dictionary<Type, T> Screens { get; private set; }
		public Stack<T> History { get; private set; }

		public Navigator()
		{
			Screens = new Dictionary<Type, T>();
			History = new Stack<T>();
		}

		public T GetCurrent()
		{
			return History.Peek();
		}

		public void Register(Type type, object o)
		{
			Screens.Add(type, (T)o);
		}

		public void GoBack()
		{
			var fromScreen = History.Pop();
			var toScreen = History.Peek();
			Transition(fromScreen, toScreen);
		}

		public void Transition(T fromScreen, T toScreen)
		{
			// The old screen's object is deactivated only when its OnUnload calls back, while the
			// new one is activated before OnLoad runs.
			fromScreen.OnUnload(() =>
			{
				(Screens[fromScreen.GetType()] as View).gameObject.SetActive(false);
			});

			(Screens[toScreen.GetType()] as View).gameObject.SetActive(true);

			toScreen.OnLoad();
		}
	}
}
