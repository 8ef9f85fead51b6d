/*
 * A league segment that keeps partial progress visibly away from the ends: any value other than
 * exactly 0 or 1 is clamped into 0.2 to 0.8 before the base item draws it.
 */
using System;
using Minonix.Client.Gui.Widgets.ProgressBar;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.PvpLeaguesInfo {
	public class LeaguesInfoProgressBarItem : CircleProgressBarItem {
		private const float MinViewValue = 0.2f;
		private const float MaxViewValue = 0.8f;

		public float RankFrom { get; set; }

		public float RankTo { get; set; }

		internal override void SetProgress(float value, bool withAnim, Action onAnimationEndAction = null) {
			// For example, 0.05 becomes 0.2, 0.95 and 1.5 become 0.8, and 0.5 stays. Exactly 0 and
			// 1 pass through, so empty and full segments still look empty and full.
			if (value != 0 && value < MinViewValue) {
				value = MinViewValue;
			} else if (value != 1 && value > MaxViewValue) {
				value = MaxViewValue;
			}

			base.SetProgress(value, withAnim, onAnimationEndAction);
		}
	}
}
