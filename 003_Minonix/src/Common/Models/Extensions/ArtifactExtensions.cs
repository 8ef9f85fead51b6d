/*
 * Maps an artifact's numeric rarity to a tier name. Values 3 through 8 each get their own name,
 * while 2 and below, and anything above 8, all yield "leather".
 */
using Motor.Model;

namespace Common.Models.Extensions
{
	public static class ArtifactExtensions
	{
		public static string GetRarityType(this Artifact artifact)
		{
			if (artifact.Rarity <= 2)
			{
				return "leather";
			}
			if (artifact.Rarity == 3)
			{
				return "wood";
			}
			if (artifact.Rarity == 4)
			{
				return "bronze";
			}
			if (artifact.Rarity == 5)
			{
				return "silver";
			}
			if (artifact.Rarity == 6)
			{
				return "gold";
			}
			if (artifact.Rarity == 7)
			{
				return "stone";
			}
			if (artifact.Rarity == 8)
			{
				return "diamond";
			}

			return "leather";
		}
	}
}
