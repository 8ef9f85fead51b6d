/*
 * View for one league slot. Init fills the name, sprite and minimum score from a league model and
 * keeps the identifier for lookups. The other members toggle the score display, start a pulse
 * animation and expose the sprite scale used to size effects.
 */
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

namespace Minonix.Client.Gui.Views.Popup.PvpLeaguesInfo {
	public class PvpLeague : MonoBehaviour {
		[SerializeField] private LocalizedText _leagueName;
		[SerializeField] private Text _leagueRank;
		[SerializeField] private tk2dSprite _leagueSprite;
		[SerializeField] private tk2dSprite _cupSprite;
		[SerializeField] private Animator _animator;

		public string Identifier { get; private set; }

		internal void Init(Motor.Model.PvpLeague pvpLeague) {
			Identifier = pvpLeague.Identifier;
			// The localization key and the sprite name are both built from the identifier, so each
			// league needs a PvpLeagueName_ text and a league_ sprite.
			_leagueName.UpdateValue("PvpLeagueName_" + pvpLeague.Identifier);
			_leagueSprite.SetSprite("league_" + pvpLeague.Identifier);
			_leagueRank.text = pvpLeague.MinScore.ToString();
			// A MaxScore of 0 makes the label the minimum score followed by a plus, for example
			// 1500+.
			if (pvpLeague.MaxScore == 0) {
				_leagueRank.text += "+";
			}
		}

		internal void ShowStats(bool flag) {
			// The cup sprite is optional per slot; the rank text is not null-checked.
			if (_cupSprite != null) {
				_cupSprite.gameObject.SetActive(flag);
			}

			_leagueRank.gameObject.SetActive(flag);
		}

		internal void ActivatePulseAnimation() {
			_animator.enabled = true;
		}

		internal Vector3 Scale {
			get { return _leagueSprite.scale; }
		}

		/// <summary>
		/// Turning the animator off means the pulse stops when the slot is hidden and resumes only
		/// after ActivatePulseAnimation.
		/// </summary>
		private void OnDisable() {
			if (_animator != null) {
				_animator.enabled = false;
			}
		}
	}
}
