/*
 * Adds to GameUnit a new-card cache lookup and a rarity-to-tier-name mapping. The lookup uses the
 * unit's integer identifier as a string, under the guardians subscriber type.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Notifications;
using Minonix.Client.Utils;

namespace Minonix.Client.Common.Models.Extensions
{
	public static class GameUnitExtensions
	{
		public static bool IsNew(this GameUnit gameUnit)
		{
			bool isNew = CacheUtil.IsNewCard(gameUnit.Identifier.ToString(), NewsNotification.SubscriberType.GuardiansType.ToString());
			return isNew;
		}

		public static string GetRarityType(this GameUnit unit)
		{
			// Rarity comes from the current evolve, so evolving the unit can change its tier;
			// values outside 3 to 8 yield "leather".
			int rarity = unit.CurrentEvolve.Rarity;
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
