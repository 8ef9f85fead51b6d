/*
 * Read-only overview of the PvP leagues. Init lays out each league slot from settings, shows the
 * user's score and parents the highlight effect onto the user's current league. Appear fills the
 * progress ring for that score. The collapsed starting layout is applied only on the first Init.
 */
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Utils.Logger;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.PvpLeaguesInfo {
	public class PvpLeaguesInfoPopup : HeroesPopup<IValueObject> {
		[Inject]
		public ISettings Settings { get; set; }

		[Inject]
		public IApp App { get; set; }

		[SerializeField] private PvpLeague[] _pvpLeagues;
		[SerializeField] private tk2dBaseSprite _bg;
		[SerializeField] private Transform _textsTransform;

		[SerializeField] private GameObject _animation;
		[SerializeField] private UnityEngine.UI.Text _currentRank;
		[SerializeField] private LeaguesInfoProgressBar _leaguesInfoProgressBar;

		private readonly Vector3 _disableLeagueScale = new Vector3(0.01f, 0.01f, 0.01f);
		private readonly Vector3 _animationStartPosition = new Vector3(0, 0, 1);
		private readonly float _animationScaleKoeff = 1.3f;

		/// <summary>
		/// This flag is never reset, so later Init calls leave the league, background and text
		/// transforms as they are.
		/// </summary>
		private bool _isSetDefaultState = false;

		protected override void Init() {
			var league = App.PvpInfo.UserLeague;
			_currentRank.text = App.PvpInfo.Score.ToString();
			for (int i = 0; i < _pvpLeagues.Length; i++) {
				if (i < Settings.PvpLeagues.Count) {
					var pvpLeague = Settings.PvpLeagues[i];
					_pvpLeagues[i].Init(pvpLeague);
					if (pvpLeague.Id == league.Id) {
						var transform = _pvpLeagues[i].transform;
						// The effect is re-parented under the current league at local (0,0,1) and
						// sized 1.3 times the slot's sprite scale.
						_animation.transform.parent = transform;
						_animation.transform.localPosition = _animationStartPosition;
						_animation.transform.localScale = _pvpLeagues[i].Scale * _animationScaleKoeff;
						_animation.gameObject.SetActive(true);
					}
				} else {
					// Slots beyond the configured leagues are left untouched and only logged.
					LogService.Warning(this, Minonix.Core.Logger.LogType.PvP, "No league " + i);
				}
			}
			_leaguesInfoProgressBar.Init(Settings.PvpLeagues);
			if (!_isSetDefaultState) {
				SetDefaultState();
			}
		}

		/// <summary>
		/// Collapses each league and the texts to 0.01 scale and makes the background transparent
		/// while keeping its colour.
		/// </summary>
		private void SetDefaultState() {
			_isSetDefaultState = true;
			for (int i = 0; i < _pvpLeagues.Length; i++) {
				_pvpLeagues[i].transform.localScale = _disableLeagueScale;
			}

			_bg.color = new Color(_bg.color.r, _bg.color.g, _bg.color.b, 0);
			_textsTransform.localScale = _disableLeagueScale;
		}

		protected override void InitStartPosition() {
		}

		public override void Appear() {
			base.Appear();
			_leaguesInfoProgressBar.SetRank(App.PvpInfo.Score);
		}

		public override void Hide() {
			// The progress ring is hidden before the base hide runs.
			_leaguesInfoProgressBar.Hide();
			base.Hide();
		}
	}
}
