/*
 * Button that switches its background sprite and label between a Continue mode and a claim-reward
 * mode; the league-change popup picks the mode before showing it.
 */
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.PvpLeaguesInfo {
	public class PvpLeaguesChangeBtn : tk2dUIItem {
		private const int BlueBgSpriteId = 16;
		private const int GreenBgSpriteId = 72;

		[SerializeField] private tk2dSlicedSprite _bgSprite;
		[SerializeField] private LocalizedText _text;

		public void SetContinueMode() {
			_bgSprite.SetSprite(BlueBgSpriteId);
			_text.UpdateValue(LocalizedTextKey.Continue);
		} 
		public void SetClaimRewardMode() {
			_bgSprite.SetSprite(GreenBgSpriteId);
			_text.UpdateValue(LocalizedTextKey.PvpLeagueChangeBtn);
		}
	}
}
