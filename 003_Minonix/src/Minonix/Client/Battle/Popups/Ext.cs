/*
 * Extension methods that animate a number toward a target by tweening a small proxy object with
 * Go. For a Text, the tween starts from the displayed number if it parses (otherwise 0) and stops
 * any earlier tween registered for that Text. Each update writes the rounded value. For a tk2d
 * progress bar, the proxy starts at the bar's value and tweens for 4 s. Passing animated false
 * sets the value at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Battle.Popups
{
	public static class Ext
	{
		/// <summary>
		/// The count-up's tween duration on a Text, in seconds.
		/// </summary>
		private static float ChangeTime = 2f;

		private static readonly Dictionary<UnityEngine.UI.Text, TweenText> TextProxies = new Dictionary<UnityEngine.UI.Text, TweenText>();

		public static void SetValue(this UnityEngine.UI.Text text, float value, bool animated = true)
		{
			if (!animated)
			{
				text.text = Mathf.RoundToInt(value).ToString();
				return;
			}

			var current = new TweenText();
			TweenText previous;
			if (TextProxies.TryGetValue(text, out previous))
			{
				Go.killAllTweensWithTarget(previous);
			}
			// The proxy is registered before the tween starts so that a later SetValue on the same
			// Text can find it and kill it.
			TextProxies[text] = current;

			float temp;
			if (float.TryParse(text.text, out temp))
			{
				current.Value = temp;
			}
			
			Go.to(current, ChangeTime,
				  new GoTweenConfig().floatProp("Value", value)
				  .onUpdate(tween => text.text = Mathf.RoundToInt(current.Value).ToString())
				  .onComplete(r =>
				  {
					  Go.killAllTweensWithTarget(current);
					  TweenText active;
					  // The identity check keeps an older tween's completion from removing a newer
					  // proxy that replaced it.
					  if (TextProxies.TryGetValue(text, out active) && active == current)
					  {
						  TextProxies.Remove(text);
					  }
				  }));
		}

		public static void SetValue(this tk2dUIProgressBar progressBar, float value, bool animated = true)
		{
			if (!animated)
			{
				progressBar.Value = value;
				return;
			}

			var current = new TweenText {Value = progressBar.Value};
			Go.killAllTweensWithTarget(progressBar);

			Go.to(current, 4f,
				  new GoTweenConfig().floatProp("Value", value)
				  .onUpdate(tween => progressBar.Value = current.Value)
				  .onComplete(r => Go.killAllTweensWithTarget(current)));
		}

		/// <summary>
		/// The property called Value is what floatProp animates by name.
		/// </summary>
		private class TweenText
		{
			public float Value { get; set; }
		}
	}
}
