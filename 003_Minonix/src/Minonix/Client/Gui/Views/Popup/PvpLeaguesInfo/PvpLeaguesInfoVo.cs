/*
 * Input for the league-change popup: the state chooses the texts and the animation direction, and
 * CallbackAction, if set, runs when the popup closes.
 */
using System;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.PvpLeaguesInfo {
	public class PvpLeaguesInfoVo : IValueObject {
		public string Name { get; set; }
		public bool IsDebug { get; set; }

		public PvpLeagueState PvpLeagueState;
		public Action CallbackAction;
	}
}
