/*
 * Maps a PvP score onto a ring of league segments. Init copies each league's score range into the
 * matching item, and SetRank fills only the segment whose range contains the score.
 */
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Widgets.ProgressBar;

namespace Minonix.Client.Gui.Views.Popup.PvpLeaguesInfo {
	public class LeaguesInfoProgressBar : CircleProgressBar<LeaguesInfoProgressBarItem> {
		/// <summary>
		/// Items and leagues are paired by index, so the list needs at least as many entries as
		/// there are items.
		/// </summary>
		public void Init(List<HeroesPvpLeague> pvpLeagues) {
			for (int i = 0; i < CircleProgressBarItems.Length; i++) {
				CircleProgressBarItems[i].RankFrom = pvpLeagues [i].MinScore;
				CircleProgressBarItems[i].RankTo = pvpLeagues [i].MaxScore;
			}
		}

		public void SetRank(int currentRank) {
			for (int i = 0; i < CircleProgressBarItems.Length; i++) {
				if (CircleProgressBarItems [i].RankFrom <= currentRank && CircleProgressBarItems [i].RankTo >= currentRank) {
					// RankFrom and RankTo are floats, so this is a fractional position. For
					// example, range 100 to 200 with rank 150 gives 0.5.
					var value = (currentRank - CircleProgressBarItems [i].RankFrom) / (CircleProgressBarItems [i].RankTo - CircleProgressBarItems [i].RankFrom);
					SetProgress(value, i);

					return;
				}
			}
			// Reached when no range contains the rank, such as a score above every range. The last
			// segment is then drawn full.
			SetProgress(1f, CircleProgressBarItems.Length - 1);
		}
	}
}
