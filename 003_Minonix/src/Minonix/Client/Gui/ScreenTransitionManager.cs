/*
 * Switches between screen objects listed in the inspector and tracks visited screens on a stack
 * whose top is the current screen. Awake hides every listed object and shows only the start
 * screen. GoTo and GoBack push or pop the stack and then swap which object is active.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Gui.Config;
using UnityEngine;

namespace Minonix.Client.Gui
{
	public class ScreenTransitionManager : MonoBehaviour, IScreenTransitionManager
	{
		[Serializable]
		public class ScreenEntry
		{
			public GuiScreen Screen;
			public GameObject GameObject;
		}

		[SerializeField] private GuiScreen _startScreen;
		[SerializeField] private ScreenEntry[] _screenEntries;

		private Dictionary<GuiScreen, GameObject> _screens;
		private readonly Stack<GuiScreen> _history = new Stack<GuiScreen>();

		private void Awake()
		{
			_screens = new Dictionary<GuiScreen, GameObject>(_screenEntries.Length);
			foreach (var entry in _screenEntries)
			{
				entry.GameObject.SetActive(false);
				try
				{
					// Add throws on a repeated key, so the first entry for a screen is kept and
					// any later duplicate stays hidden.
					_screens.Add(entry.Screen, entry.GameObject);
				}
				catch (ArgumentException)
				{
					Debug.LogWarning("Duplicated Screen: " + entry.Screen);
				}
			}

			// The start screen is pushed even when no object is registered for it, so the history
			// never starts empty.
			_history.Push(_startScreen);
			if (_screens.ContainsKey(_startScreen)) _screens[_startScreen].SetActive(true);
			else Debug.Log("startScreen " + _startScreen + " not found");
		}

		public void GoTo(GuiScreen screen)
		{
			var fromScreen = _history.Peek();
			_history.Push(screen);
			Transition(fromScreen, screen);
		}

		public void GoBack()
		{
			// Needs at least two entries; with only the start screen left, nothing happens.
			if (_history.Count < 2) return;
			var fromScreen = _history.Pop();
			var toScreen = _history.Peek();
			Transition(fromScreen, toScreen, true);
		}

		public string GetCurrentTitle()
		{
			// The title is the current screen's name in upper case, so a value named Shop gives
			// SHOP.
			return _history.Peek().ToString().ToUpper();
		}

		private void Transition(GuiScreen fromScreen, GuiScreen toScreen, bool isForward = true)
		{
			_screens[fromScreen].SetActive(false);
			_screens[toScreen].SetActive(true);
		}
	}
}
