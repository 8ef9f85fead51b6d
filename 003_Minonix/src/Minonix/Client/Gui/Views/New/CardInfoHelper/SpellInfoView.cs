/*
 * Spell variant of the card info panel: only the card pieces, mana cost and rarity labels are set
 * before the base marks the current rarity row.
 */
namespace Minonix.Client.Gui.Views.New.CardInfoHelper
{
	using SmartLocalization.Editor;
	using UnityEngine;

	public class SpellInfoView : CardInfoView
	{
		[SerializeField] private LocalizedText _cardPieces;
		[SerializeField] private LocalizedText _manaCost;
		[SerializeField] private LocalizedText _rarity;


		public override void Init(int rarity)
		{
			_cardPieces.UpdateValue(LocalizedTextKey.CardInfoCardPiece);
			_manaCost.UpdateValue(LocalizedTextKey.CardInfoMana);
			_rarity.UpdateValue(LocalizedTextKey.CardInfoRarity);
			base.Init(rarity);
		}
	}
}
