/*
 * Signal whose payload is the action to run after a rewarded video.
 */
using System;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.Popup.NotEnoughResources.Signals
{
	public sealed class ViewedRewardedVideoAdSignal : Signal<Action>
	{
	}
}
