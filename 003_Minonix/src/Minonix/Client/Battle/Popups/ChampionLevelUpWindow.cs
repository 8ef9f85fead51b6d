/*
 * Level-up popup shown after a champion upgrade. Show activates the window and fills in the level
 * number, XP and progress bar from App.PlayerChampion, then starts ShowCoroutine. The coroutine
 * hides the continue button, fades the black overlay in over 0.5 s and pushes the response's
 * reward amounts into whichever counters are assigned. After another 0.5 s it brings the continue
 * button up. Pressing continue detaches its own handler and calls App.Restart, so only the first
 * press has an effect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Minonix.Common.Models;
using Minonix.Network.Responses;
using Minonix.Client.Common;
using Minonix.Client.Core;

using Minonix.Client.Statistics;
using Minonix.Client.Statistics.Data;

namespace Minonix.Client.Battle.Popups
{
	internal class ChampionLevelUpWindow : MonoBehaviour
	{
		[SerializeField]
		private tk2dBaseSprite _black;

		[SerializeField]
		private Text _level;

		[SerializeField]
		private tk2dUIProgressBar _levelProgress;

		[SerializeField]
		private Text _xpValue;

		[SerializeField]
		private DynamicUGuiText _coinsAmount;

		[SerializeField]
		private DynamicUGuiText _gemsAmount;

		[SerializeField]
		private DynamicUGuiText _energyAmount;

		[SerializeField]
		private DynamicUGuiText _cardsAmount;

		[SerializeField]
		private DynamicUGuiText _guardianSlotsAmount;

		[SerializeField]
		private tk2dUIItem _continueButton;

		#region Unity event functions

		/// <summary>
		/// This function is called when interactive script instance is being loaded.
		/// </summary>
		public void Start()
		{
			// OnDestroy and the click handler both remove this subscription; removing a handler
			// that is already gone leaves the delegate unchanged.
			_continueButton.OnClick += ContinueButtonClickHandler;
			
			if (_coinsAmount != null)
			{
				_coinsAmount.IsScaleChange = true;
			}

			if (_gemsAmount != null)
			{
				_gemsAmount.IsScaleChange = true;
			}

			if (_energyAmount != null)
			{
				_energyAmount.IsScaleChange = true;
			}

			if (_cardsAmount != null)
			{
				_cardsAmount.IsScaleChange = true;
			}

			if (_guardianSlotsAmount != null)
			{
				_guardianSlotsAmount.IsScaleChange = true;
			}
		}

		/// <summary>
		/// This function is called when the MonoBehaviour will be destroyed.
		/// </summary>
		public void OnDestroy()
		{
			_continueButton.OnClick -= ContinueButtonClickHandler;
		}

		#endregion

		private void ContinueButtonClickHandler()
		{
			_continueButton.OnClick -= ContinueButtonClickHandler;
			App.Restart();
		}

		#region Public methods

		public void Show( Unit champion, ChampionUpgradeResponse response )
		{
			gameObject.SetActive( true );

			var levelInfo = App.PlayerChampion.User.Level;

			_level.text = levelInfo.CurrentLevel.ToString();
			// The cast makes the division floating point: with XP 150, CurrentLevelXP 100 and
			// NextLevelXP 300, the bar shows 50 / 200 = 0.25.
			_levelProgress.Value = (float) (App.PlayerChampion.User.XP - levelInfo.CurrentLevelXP)
			                       /(levelInfo.NextLevelXP - levelInfo.CurrentLevelXP);
			_xpValue.text = App.PlayerChampion.User.XP.ToString();

			StartCoroutine( ShowCoroutine( champion, response ) );
		}

		#endregion

		private IEnumerator ShowCoroutine( Unit champion, ChampionUpgradeResponse response )
		{
			_continueButton.gameObject.SetActive( false );

			// Go.from tweens from fully transparent back to the overlay's configured color, so the
			// overlay fades in.
			Go.from( _black, 0.5f,
			         new GoTweenConfig().colorProp( "color", new Color( _black.color.r, _black.color.g, _black.color.b, 0f ) )
			         	.setEaseType( GoEaseType.Linear ) );
			yield return new WaitForSeconds( 0.5f );

			if (_coinsAmount != null)
			{
				_coinsAmount.Value = response.Coins ?? 0;
			}

			if (_gemsAmount != null)
			{
				_gemsAmount.Value = response.Gems ?? 0;
			}

			if (_energyAmount != null)
			{
				_energyAmount.Value = response.EnergySlots ?? 0;
			}

			if (_cardsAmount != null)
			{
				// The card count is units plus spells, with a null list counting as zero.
				_cardsAmount.Value = (response.Units != null ? response.Units.Count : 0)
				                     + (response.Spells != null ? response.Spells.Count : 0);
			}

			if (_guardianSlotsAmount != null)
			{
				// UnitsDeckSize is used when it has a value, otherwise SpellsDeckSize, otherwise
				// 0; adding 0 to a null SpellsDeckSize stays null, so the chain still falls
				// through.
				_guardianSlotsAmount.Value = response.UnitsDeckSize ?? (response.SpellsDeckSize + 0) ?? 0;
			}

			yield return new WaitForSeconds( 0.5f );
			_continueButton.gameObject.SetActive( true );

			// The button starts 5 units below its place (relative offset) and springs back with
			// BackOut easing.
			Go.from( _continueButton.transform, 0.5f, new GoTweenConfig().position( Vector3.down * 5, true ).setEaseType( GoEaseType.BackOut ) );
		}
	}
}
