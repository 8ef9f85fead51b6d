/*
 * Adds to GameSpell a new-card cache lookup and a rarity-to-tier-name mapping. The lookup is keyed
 * by the spell's string identifier under the spells subscriber type.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Notifications;
using Minonix.Client.Utils;

namespace Minonix.Client.Common.Models.Extensions
{
	public static class GameSpellExtensions
	{
		public static bool IsNew(this GameSpell gameSpell)
		{
			bool isNew = CacheUtil.IsNewCard(gameSpell.Identifier, NewsNotification.SubscriberType.SpellsType.ToString());
			return isNew;
		}

		public static string GetRarityType(this GameSpell spell)
		{
			// Rarity is read from the current evolve, so the tier changes as the spell evolves;
			// out-of-range values fall back to "leather".
			int rarity = spell.CurrentEvolve.Rarity;
			if (rarity <= 2)
			{
				return "leather";
			}
			if (rarity == 3)
			{
				return "wood";
			}
			if (rarity == 4)
			{
				return "bronze";
			}
			if (rarity == 5)
			{
				return "silver";
			}
			if (rarity == 6)
			{
				return "gold";
			}
			if (rarity == 7)
			{
				return "stone";
			}
			if (rarity == 8)
			{
				return "diamond";
			}

			return "leather";
		}
	}
}
