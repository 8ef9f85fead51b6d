/*
 * Orders cards in ascending order of how strongly they should be suggested: null first, then
 * uncharged before charged, spells before units, then lower mana cost, rarity and unit level
 * first. Each key is compared only when all earlier keys tie. Sorting descending with it, as the
 * charged-card hint does, puts charged, unit, expensive, rare and high-level cards at the front.
 */
using System.Collections.Generic;
using Minonix.Client.Battle;
using Minonix.Client.Battle.Models;

namespace Minonix.Client.Hints
{
	public class CardComparer : IComparer<BaseCard>
	{
		public int Compare(BaseCard x, BaseCard y)
		{
			if (ReferenceEquals(x, y))
			{
				return 0;
			}

			if (y == null)
			{
				return 1;
			}

			if (x == null)
			{
				return -1;
			}
			
			// false sorts before true, so a charged card outranks every uncharged one whatever the
			// later keys are.
			int chargedComparison = x.IsCharged.CompareTo(y.IsCharged);
			
			if (chargedComparison != 0)
			{
				return chargedComparison;
			}

			int typeWeightX = GetCardTypeWeight(x);
			int typeWeightY = GetCardTypeWeight(y);

			int typeComparison = typeWeightX.CompareTo(typeWeightY);

			if (typeComparison != 0)
			{
				return typeComparison;
			}

			int manaComparison = x.GameCard.ManaCost.CompareTo(y.GameCard.ManaCost);

			if (manaComparison != 0)
			{
				return manaComparison;
			}

			int rarityX = GetCardRarity(x);
			int rarityY = GetCardRarity(y);

			int rarityComparison = rarityX.CompareTo(rarityY);

			if (rarityComparison != 0)
			{
				return rarityComparison;
			}

			int levelX = GetCardLevel(x);
			int levelY = GetCardLevel(y);

			int levelComparison = levelX.CompareTo(levelY);

			return levelComparison;
		}

		private int GetCardTypeWeight(BaseCard card)
		{
			switch (card.GameCard.Type)
			{
				case GameCardType.Spell:
					return 0;
				case GameCardType.Unit:
					return 1;
			}

			// Types other than spell and unit weigh -1, which places them below spells.
			return -1;
		}

		private int GetCardRarity(BaseCard card)
		{
			int? rarity = null;

			if (card.GameCard.Type == GameCardType.Unit)
			{
				rarity = (int)card.GameCard.Unit.CurrentEvolve.Rarity;
			}
			else if (card.GameCard.Type == GameCardType.Spell)
			{
				rarity = (int)card.GameCard.Spell.CurrentEvolve.Rarity;
			}

			return rarity ?? -1;
		}

		private int GetCardLevel(BaseCard card)
		{
			int? level = null;

			if (card.GameCard.Type == GameCardType.Unit)
			{
				level = card.GameCard.Unit.Level;
			}

			// Spells get -1, so two spells whose earlier keys are equal compare as equal.
			return level ?? -1;
		}
	}
}
