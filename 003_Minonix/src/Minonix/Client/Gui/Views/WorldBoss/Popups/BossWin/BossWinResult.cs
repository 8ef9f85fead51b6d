/*
 * Fills a world boss result panel with the total damage dealt, the share contributed by one
 * guardian or spell, and a card for that contributor. Both public overloads first run the shared
 * private Show, then turn on exactly one of the two slot views and initialize it with the unit or
 * the spell.
 */
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Core.tk2d;
using Minonix.Client.Gui.Views.New.DeckBuilder;
using strange.extensions.signal.impl;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.WorldBoss.Popups.BossWin
{
	public class BossWinResult : MonoBehaviour
	{
		[UsedImplicitly, SerializeField]
		private GuardiansDeckSlotView _guardianDeckSlotView;

		[UsedImplicitly, SerializeField]
		private SpellDeckSlotView _spellDeckSlotView;

		[UsedImplicitly, SerializeField]
		private Common.DynamicUGuiText _damageText;

		[UsedImplicitly, SerializeField]
		private Common.DynamicUGuiText _rercentText;

		[UsedImplicitly, SerializeField]
		private tk2dUIProgressBar _progressBar;

		public void Show(int totalDamage, float unitDamage, GameUnit gameUnit)
		{
			Show(totalDamage, unitDamage);

			_guardianDeckSlotView.gameObject.SetActive(true);
			_spellDeckSlotView.gameObject.SetActive(false);

			_guardianDeckSlotView.Init(gameUnit);
		}

		public void Show(int totalDamage, float unitDamage, GameSpell gameSpell)
		{
			Show(totalDamage, unitDamage);

			_guardianDeckSlotView.gameObject.SetActive(false);
			_spellDeckSlotView.gameObject.SetActive(true);

			_spellDeckSlotView.Init(gameSpell);
		}

		private void Show(int totalDamage, float unitDamage)
		{
			_damageText.Value = totalDamage;

			// The share as a fraction for the progress bar, e.g. 300 of 2000 gives 0.15.
			float percent = unitDamage / (float)totalDamage;

			_progressBar.Value = percent;
			// The percent label rounds up: 301 of 2000 is 15.05 and is shown as 16.
			_rercentText.Value = Mathf.CeilToInt(unitDamage * 100 / totalDamage);
		}
	}
}
