/*
 * Plain data holder for an artifact's id, identifier, rarity, owned count and gem price.
 */
using System;

namespace Minonix.Client.Common.Models
{
    public sealed class GameArtifact
    {
        public GameArtifact() { }

        public int Id { get; set; }
        public String Identifier { get; set; }
        public int Rarity { get; set; }
        public int Count { get; set; }
        public int BuyPriceInGems { get; set; }
    }
}
