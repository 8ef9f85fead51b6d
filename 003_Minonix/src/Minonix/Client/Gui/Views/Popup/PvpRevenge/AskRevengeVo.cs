/*
 * Input for the revenge popup: how long the offer stays open and the opponent's name to display.
 */
using System;
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.PvpRevenge {
	public class AskRevengeVo : IValueObject {
		public string Name { get; set; }
		public bool IsDebug { get; set; }

		public TimeSpan TimeSpan { get; set; }

		public string OpponentName { get; set; }
	}
}
