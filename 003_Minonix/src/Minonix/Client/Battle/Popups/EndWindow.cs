/*
 * End-of-battle window. Show activates it, passes the reward to BattleResult.Init and runs
 * ShowCoroutine, which in timed stages reveals the animation and progress bar. It then zeroes and
 * sets the coin and dust counters, updates the level display on a win, and finally asks
 * BattleResult to show itself. When BattleResult reports completion, the continue button slides
 * in. Continue either opens the champion level-up window with App.ChampionUpgradeResponse or calls
 * App.Restart. TryAgainButtonOnClick requests a restart of the current mission through DataService
 * and loads the Battle scene on success. Hide and AnimateWindowHide switch off the same parts, and
 * the latter first slides the window up for 0.7 s.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using System.Collections;

using Minonix.Client.Common;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.Statistics;
using Minonix.Client.Statistics.Data;
using Minonix.Network.Responses;
using Minonix.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Utils;

namespace Minonix.Client.Battle.Popups
{
	[AddComponentMenu("Minonix/Battle/End Window")]
	public class EndWindow : MonoBehaviour
	{
		[SerializeField]
		private GameObject _progressBar;

		[SerializeField]
		private GameObject _animation;

		[SerializeField]
		private BattleResult _battleResult;

		[SerializeField]
		private Text _level;

		[SerializeField]
		private tk2dUIProgressBar _levelProgress;

		[SerializeField]
		private DynamicUGuiText _coinsText;

		[SerializeField]
		private DynamicUGuiText _dustText;

		[SerializeField]
		private tk2dUIItem _continueButton;

		[SerializeField]
		private ChampionLevelUpWindow _championLevelUpWindow;

		[Space( 10 ), SerializeField]
		private bool _playChampionWinAnimation;

		#region Unity event functions

		private void Start()
		{
			_continueButton.OnClick += ContinueButtonOnClick;

			if ( _coinsText != null )
			{
				_coinsText.IsScaleChange = true;
			}

			if ( _dustText != null )
			{
				_dustText.IsScaleChange = true;
			}
		}

		private void TryAgainButtonOnClick()
		{
			NetworkLoading.Show();
			// OnMissionStartComplete hides the loading indicator that was shown just above,
			// whatever the result.
			DataService.Instance.MissionStart( App.CurrentMission.MissionId,
			                                   App.PlayerChampion,
			                                   OnMissionStartComplete );
		}

		private void OnDestroy()
		{
			_continueButton.OnClick -= ContinueButtonOnClick;
		}

		#endregion

		#region Public methods

		public void Show( BattleReward response )
		{
			gameObject.SetActive( true );

			_battleResult.Init( response );
			StartCoroutine( ShowCoroutine( response ) );
		}

		public void Hide()
		{
			_progressBar.SetActive( false );
			_continueButton.gameObject.SetActive( false );
			_animation.SetActive( false );
			gameObject.SetActive( false );
		}

		public virtual IEnumerator AnimateWindowHide()
		{
			var thisTransform = transform;
			var startPosition = transform.position;

			Go.to(transform, 0.7f, new GoTweenConfig().localPosition(new Vector3(thisTransform.position.x, thisTransform.position.y + 30f, thisTransform.position.z)).setEaseType(GoEaseType.BackInOut));
			
			yield return new WaitForSeconds(0.7f);

			// The start position is restored after the slide so the window reappears in its
			// original place next time it is shown.
			thisTransform.position = startPosition;
			_progressBar.SetActive(false);
			_continueButton.gameObject.SetActive(false);
			_animation.SetActive(false);
			gameObject.SetActive(false);
		}

		#endregion

		private void ContinueButtonOnClick()
		{
			// Detaching first makes the button act once; Start does not run again to reattach it.
			_continueButton.OnClick -= ContinueButtonOnClick;

			if ( _championLevelUpWindow != null && App.ChampionUpgradeResponse != null )
			{
				// The analytics event name is GaEvents.LevelUp followed by the new level,
				// formatted by SymbolUtil.ForGA.
				GaStatics.Instance.TrackDesignEvent( GaEvents.LevelUp+SymbolUtil.ForGA(App.ChampionUpgradeResponse.Champion.Level.CurrentLevel.ToString()) );
				Hide();
				_championLevelUpWindow.Show( null, App.ChampionUpgradeResponse );
				// Clearing the stored response means a later continue in any EndWindow goes
				// straight to App.Restart.
				App.ChampionUpgradeResponse = null;
			}
			else
			{
				App.Restart();
			}
		}

		private void OnMissionStartComplete( bool success )
		{
			NetworkLoading.Hide();

			if ( success )
			{
				LoadingNew.LoadLevel( "Battle" );
			}
			else
			{
				Debug.LogError("OnMissionStartComplete:");
			}
		}

		private IEnumerator ShowCoroutine( BattleReward response )
		{
			// Stages: the animation appears at 0.1 s, the progress bar at 1.3 s, and BattleResult
			// is shown about 0.8 s after the counters are set.
			yield return new WaitForSeconds( 0.1f );
			_animation.SetActive( true );

			yield return new WaitForSeconds( 1.2f );
			_progressBar.SetActive( true );

			// clear
			if ( _coinsText != null )
			{
				// Zeroing the counters first makes the later Value assignments count up from 0.
				_coinsText.Clear( 0 );
			}

			if ( _dustText != null )
			{
				_dustText.Clear( 0 );
			}

			// set
			if ( response.IsWon && response.Champion != null )
			{
				_level.text = response.Champion.User.Level.CurrentLevel.ToString();
			}

			// If the player's stored level is above the response champion's, a level-up already
			// happened: the new level is shown and the bar fills within it. Otherwise the bar
			// jumps to the current fraction and animates to the fraction including ChampionXP. For
			// example, with XP 150, a gain of 50, CurrentLevelXP 100 and NextLevelXP 300, the bar
			// goes from 0.25 to 0.5.
			if ( response.IsWon && response.Champion != null )
			{
				if ( App.PlayerChampion.User.Level.CurrentLevel > response.Champion.User.Level.CurrentLevel )
				{
					_level.text = App.PlayerChampion.User.Level.CurrentLevel.ToString();
					if (App.PlayerChampion.User.Level.NextLevelXP <= 0)
					{
						// A non-positive NextLevelXP shows a full bar instead of dividing by the
						// level span.
						_levelProgress.Value = 1;
					}
					else
					{
						_levelProgress.SetValue((float)(App.PlayerChampion.User.XP - App.PlayerChampion.User.Level.CurrentLevelXP)
											  / (App.PlayerChampion.User.Level.NextLevelXP - App.PlayerChampion.User.Level.CurrentLevelXP));
					}
				}
				else
				{
					if (response.Champion.User.Level.NextLevelXP <= 0)
					{
						_levelProgress.Value = 1;
					}
					else
					{
						_levelProgress.Value = (float)(App.PlayerChampion.User.XP - App.PlayerChampion.User.Level.CurrentLevelXP)
										  / (App.PlayerChampion.User.Level.NextLevelXP - App.PlayerChampion.User.Level.CurrentLevelXP);
						_levelProgress.SetValue((float)(App.PlayerChampion.User.XP + response.ChampionXP - App.PlayerChampion.User.Level.CurrentLevelXP)
											  / (App.PlayerChampion.User.Level.NextLevelXP - App.PlayerChampion.User.Level.CurrentLevelXP));
						// The gained XP is added to the stored player XP only after both bar
						// values are computed from the old XP.
						App.PlayerChampion.User.XP += response.ChampionXP;
					}
				}
			}

			if ( _coinsText != null )
			{
				_coinsText.Value = response.Coins;
			}

			if ( _dustText != null )
			{
				_dustText.Value = response.Dust;
			}

			yield return new WaitForSeconds( 0.8f );

			// The handler is attached before Show so the completion callback is not missed;
			// OnCompleteShowBattleResult detaches it again.
			_battleResult.OnCompleteShowAction += OnCompleteShowBattleResult;
			_battleResult.Show();
		}

		private void OnCompleteShowBattleResult()
		{
			_battleResult.OnCompleteShowAction -= OnCompleteShowBattleResult;
			_continueButton.gameObject.SetActive( true );

			Go.from( _continueButton.transform, 0.5f, new GoTweenConfig().position( Vector3.down * 5, true ).setEaseType( GoEaseType.BackOut ) );
		}
	}
}
