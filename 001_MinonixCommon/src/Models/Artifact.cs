/*
 * Mutable data holder for an artifact's identity, rarity, description and prices, implementing
 * IArtifact.
 */
using Minonix.Common.Interfaces;

namespace Minonix.Common.Models
{
    public class Artifact : IArtifact
    {
        public Artifact() { }

        /// <summary>
        /// Copies all seven properties one by one from any IArtifact into a new concrete Artifact;
        /// the parameterless constructor instead leaves them at zero and null.
        /// </summary>
        public Artifact(IArtifact artifact)
        {
            Id = artifact.Id;
            Name = artifact.Name;
            Rarity = artifact.Rarity;
            Description = artifact.Description;
            Identifier = artifact.Identifier;
            SellPrice = artifact.SellPrice;
            BuyPriceInGems = artifact.BuyPriceInGems;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public int Rarity { get; set; }

        public string Description { get; set; }

        public string Identifier { get; set; }

        public int SellPrice { get; set; }

        public int BuyPriceInGems { get; set; }
    }
}
