/*
 * Guardian variant of the card info panel: it fills seven labels from localization keys, then lets
 * the base mark the current rarity row.
 */
namespace Minonix.Client.Gui.Views.New.CardInfoHelper
{
	using SmartLocalization.Editor;
	using UnityEngine;

	public class GuardianInfoView : CardInfoView
	{
		[SerializeField] private LocalizedText _cardPieces;
		[SerializeField] private LocalizedText _level;
		[SerializeField] private LocalizedText _manaCost;
		[SerializeField] private LocalizedText _atkHealth;
		[SerializeField] private LocalizedText _revive;
		[SerializeField] private LocalizedText _critical;
		[SerializeField] private LocalizedText _rarity;


		public override void Init(int rarity)
		{
			_cardPieces.UpdateValue(LocalizedTextKey.CardInfoCardPiece);
			_level.UpdateValue(LocalizedTextKey.CardInfoLevel);
			_manaCost.UpdateValue(LocalizedTextKey.CardInfoMana);
			_atkHealth.UpdateValue(LocalizedTextKey.CardInfoAttack);
			_revive.UpdateValue(LocalizedTextKey.CardInfoRevive);
			_critical.UpdateValue(LocalizedTextKey.CardInfoCritical);
			_rarity.UpdateValue(LocalizedTextKey.CardInfoRarity);
			// The base call comes last and still does the rarity mapping, so rarity 1 highlights
			// index 0.
			base.Init(rarity);
		}
	}
}
